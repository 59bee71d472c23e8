/*
 * Tracks blueprint transfers arriving at this machine, keyed by transfer id. A request is
 * registered in transit and gets its blueprint through BlueprintReceived. Repeated CheckStatus
 * calls then mark it received and report this by RPC, to the sender from the server or to the host
 * from a client, and the server also forwards each received blueprint once. Callers can await a
 * blueprint through GetRequestBpByIdAsync, whose task sources BlueprintReceived completes through
 * a shared dictionary. GetFileSources exposes arrived blueprints as database files, filtering
 * team-only ones by the originator's team.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Transfers.Outgoing;
using UnityEngine;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Multiplayer.Transfers.Incoming
{
    public class IncomingManager : ITransferManager
    {
        public int RequestCount => Requests.Count;

        /// <summary>
        /// AddRequest ignores duplicate ids, but adding to this public list directly bypasses that
        /// check.
        /// </summary>
        public List<TransferRequestIncoming> Requests = new List<TransferRequestIncoming>();


        public TransferRequestIncoming GetRequestById(int ID)
        {
            // Returns null when no request has this id.
            return Requests.FirstOrDefault(t => t.Id == ID);
        }

        // Awaitable access to a request once its blueprint is known
        public async Task<TransferRequestIncoming> GetRequestBpByIdAsync(int ID)
        {
            // A request that already holds its blueprint is returned at once, without registering
            // a waiter.
            var request = GetRequestById(ID);
            if (request?.Blueprint != null)
                return request;

            // Wait for BlueprintReceived to complete the pending query
            var tcs = _pendingQueries.GetOrAdd(ID,
                x => new TaskCompletionSource<TransferRequestIncoming>());

            // Every caller waiting on the same id shares one task source through GetOrAdd, so a
            // single BlueprintReceived call completes them all; if no blueprint ever arrives for
            // the id, the await does not finish.
            return await tcs.Task;
        }

        // Called when a blueprint is received
        public void BlueprintReceived(int requestId, Blueprint BP)
        {
            var request = GetRequestById(requestId);
            // The request must have been added through AddRequest beforehand, or this line throws
            // a NullReferenceException.
            request.Blueprint = BP;

            // Notify any awaiting tasks
            if (_pendingQueries.TryRemove(requestId, out var tcs))
            {
                // The waiter is removed before it is completed, so a later wait on the same id
                // finds the stored blueprint and returns at once.
                tcs.SetResult(request);
            }
        }


        /// <summary>
        /// Pending waiters per transfer id; a ConcurrentDictionary so that completion can race
        /// safely with new waits.
        /// </summary>
        private ConcurrentDictionary<int, TaskCompletionSource<TransferRequestIncoming>> _pendingQueries = new ConcurrentDictionary<int, TaskCompletionSource<TransferRequestIncoming>>();

        /// <summary>
        /// The first request registered under an id is kept, and later ones with the same id are
        /// dropped silently.
        /// </summary>
        public void AddRequest(TransferRequestIncoming tr)
        {
            var found = GetRequestById(tr.Id);
            if (found != null)
            {
                return;
            }
            Requests.Add(tr);
        }


        /// <summary>
        /// Skips requests whose blueprint has not arrived. A team-only transfer is included only
        /// when its originator's client data is known and that player's faction equals
        /// GAME_STATE.MyTeam.
        /// </summary>
        public IEnumerable<IFileSource> GetFileSources()
        {
            List<IFileSource> ss = new List<IFileSource>();
            foreach (TransferRequestIncoming req in Requests)
            {
                if (req.Blueprint == null)
                    continue;
                if (req.Usage == TransferUsage.Everyone)
                {
                    ss.Add(new BlueprintDatabaseFile(req.Blueprint, req.Id));
                }
                else
                {
                    //This transfer is restricted to our team, so let\'s check it\'s from them
                    ClientData cd = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(req.OriginatingPlayer);
                    if (cd != null)
                    {
                        if (cd.TeamInfo.FactionId == GAME_STATE.MyTeam)
                            ss.Add(new BlueprintDatabaseFile(req.Blueprint, req.Id));
                    }
                }
            }
            return ss;
        }


        /// <summary>
        /// The first pass marks each in-transit request that has its blueprint as received and
        /// reports it. Because this runs before the server pass, a blueprint that has just arrived
        /// is forwarded within the same call.
        /// </summary>
        public void CheckStatus()
        {
            for (int p = 0; p < RequestCount; p++)
            {
                TransferRequestIncoming req = Requests[p];
                if (req?.Blueprint != null)
                {
                    if (req.IncomingState == enumIncomingState.intransit)
                    {
                        TransferCompleted(req);
                    }
                }
            }

            if (Core.Net.IsServer)
            {
                //Cycle through any received transfers that still haven\'t been passed and pass them
                for (int k = 0; k < RequestCount; k++)
                {
                    TransferRequestIncoming req = Requests[k];
                    if (req != null)
                    {
                        if (req.IncomingState == enumIncomingState.received)
                        {
                            if (req.PassedOn == false)
                            {
                                // Forwarded with the original id, originator and usage, so
                                // receivers see the same transfer id the sender used.
                                BlueprintTransfer.Instance.SendBlueprint(req.Blueprint, req.OriginatingPlayer, req.Usage, req.Id);
                                // Marking it here means each received request is forwarded at most
                                // once.
                                req.PassedOn = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the only place a request moves from in transit to received.
        /// </summary>
        private void TransferCompleted(TransferRequestIncoming TR)
        {
            TR.IncomingState = enumIncomingState.received;
            if (Core.Net.IsServer)
            {
                Coms.AddRpc(new RpcRequest(n => BlueprintTransferRpcs.ReportReceivedToSender(n, TR.OriginatingPlayer, TR.Id)));
            }
            else
            {
                Coms.AddRpc(new RpcRequest(n => BlueprintTransferRpcs.ReportReceivedToHost(n, TR.Id)));
            }
            AdvLogger.LogEvent("Transfer completed, this will be reported to the sender");
        }

        // done server side, this is called to tell the server when the down side has received the transfer
        public void ReceiptRequested(int id, NetworkPlayer playerWhoAsked)
        {
            TransferRequestIncoming req = GetRequestById(id);
            // Reply sent to the asking player: -1 for an unknown id, 0 when the request is known
            // but its blueprint has not arrived, and 1 when the blueprint is held.
            float message = -1;
            if (req != null)
            {
                message = (req.Blueprint != null) ? 1 : 0;
            }
            Coms.AddRpc(new RpcRequest(n => BlueprintTransferRpcs.GiveUpdateOnIncoming(n, playerWhoAsked, id, message)));
        }
    }

    /// <summary>
    /// Starts in transit with no blueprint; IncomingManager fills Blueprint later and moves it to
    /// received.
    /// </summary>
    public class TransferRequestIncoming
    {
        public enumIncomingState IncomingState;

        public int Id;

        public Blueprint Blueprint;

        //Used to track when a transfer has historically been passes, just in case we need to know
        public bool PassedOn { get; set; } = false;

        public NetworkPlayer OriginatingPlayer;

        public TransferUsage Usage;

        public TransferRequestIncoming(int id, TransferUsage usage, NetworkPlayer networkPlayer)
        {
            IncomingState = enumIncomingState.intransit;
            Id = id;
            OriginatingPlayer = networkPlayer;
            Usage = usage;
        }
    }
}
