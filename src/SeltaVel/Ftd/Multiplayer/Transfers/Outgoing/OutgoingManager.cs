/*
 * Tracks blueprints this machine sends, each under a random id and paired with a receipt manager
 * that records which connections have it. CheckStatus is meant to be called repeatedly. It asks
 * for delivery updates on delivered requests that are not yet everywhere, with clients asking the
 * server and the server asking everyone else. On the server it also resends requests delivered
 * more than four seconds ago when a player is missing one. Receipts arrive through
 * ReceiverReportsReceived, recorded as 1, or through ReceiptGiven, recorded as the reported value,
 * and PlayerDisconnected forwards disconnects to every receipt manager.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Transfers.Internal;
using UnityEngine;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Multiplayer.Transfers.Outgoing
{
    public class OutgoingManager : ITransferManager
    {

        public int RequestCount
        {
            get { return Requests.Count; }
        }

        public List<TransferRequestOutgoing> Requests = new List<TransferRequestOutgoing>();


        /// <summary>
        /// True when every request's receipts cover all connections; an empty list also gives true.
        /// </summary>
        public bool FullyTransferred => Requests.All(t => t.Receipts.TransferredToAllConnections());

        public TransferRequestOutgoing GetRequestById(int id) => Requests.FirstOrDefault(t => t.Id == id);

        /// <summary>
        /// Includes every outgoing request, since each is built with its blueprint; team-only ones
        /// need the originator's faction to match our team.
        /// </summary>
        public IEnumerable<IFileSource> GetFileSources()
        {
            List<IFileSource> ss = new List<IFileSource>();
            foreach (TransferRequestOutgoing req in Requests)
            {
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
        /// Makes no duplicate check; ids come from the random value set in the
        /// TransferRequestOutgoing constructor.
        /// </summary>
        public void AddRequest(TransferRequestOutgoing TR)
        {

            Requests.Add(TR);
        }


        public void PlayerDisconnected(NetworkPlayer player)
        {
            Requests.ForEach(r => r.Receipts.PlayerDisconnected(player));
        }

            
        //Done on client side
        public void ReceiverReportsReceived(int ID, NetworkPlayer player)
        {
            TransferRequestOutgoing tro = GetRequestById(ID);
            if (tro != null)
            {
                // Recorded as 1, the same value IncomingManager.ReceiptRequested sends when the
                // blueprint is held.
                tro.Receipts.NewReceipt(player,1);
                AdvLogger.LogInfo("Transfer " + ID + " has been reported to have been received");
            }
            else
            {
                AdvLogger.LogWarning("Transfer " + ID + " has been reported to have been received. We have no idea what transfer that is!!!!!!!!", LogOptions.def);
            }
        }


        public void CheckStatus()
        {
            // Clients send the query only to the server, and the server sends it to all other
            // connections.
            RPCMode mode = RPCMode.Others;
            if (Core.Net.IsClient)
                mode = RPCMode.Server;
            for (int i = 0; i < RequestCount; i++)
            {
                TransferRequestOutgoing tro = Requests[i];
                if (tro.RequestDelivered)
                {
                    if (!tro.Receipts.TransferredToAllConnections())
                    {
                        // tro is declared inside the loop body, so each queued lambda captures its
                        // own request.
                        Coms.AddRpc(new RpcRequest(n => BlueprintTransferRpcs.RequestUpdateOnIncoming(n, mode, tro.Id)));

                    }
                }

            }

            if (Core.Net.IsServer)
            {
                //if there's a few people who are yet to receive it and it seems to have been dropped, let\'s resend
                for (int i = 0; i < RequestCount; i++)
                {
                    TransferRequestOutgoing tro = Requests[i];
                    // Waits until more than 4 seconds have passed since RequestDelivered was last
                    // set to true.
                    if (tro.RequestDeliveredAFewSecondsAgoOrMore) //need to wait a little since we don\'t re
                    {
                        if (tro.Receipts.IsAPlayerMissingThisEntirely(true))
                        {
                            BlueprintTransfer.Instance.SendTransferRequest(tro);
                            AdvLogger.LogEvent("Issued a resend");
                        }
                    }
                }
            }
        }

        //done on client, when we hear an update on incoming transfers
        public void ReceiptGiven(int id, float message, NetworkPlayer player)
        {
            TransferRequestOutgoing tro = GetRequestById(id);
            if (tro != null)
            {
                if (!tro.RequestDelivered)
                {
                    //this means we historically should have been given a -1
                }
                // message follows ReceiptRequested's values: -1 for an unknown id, 0 for not yet
                // arrived, 1 for held.
                tro.Receipts.NewReceipt(player, message);

                
                // An exact comparison works here because the sender sends the literal -1.
                if (message == -1)
                {
                    AdvLogger.LogInfo("Transfer " + id + " has received a message saying that the design does not exist for the transfer of " + tro.Blueprint.blueprintName);
                }
                else
                {
                    //historically we should have been told about this upon transfer's request
                }


            }
            else
            {
                AdvLogger.LogWarning("Transfer " + id + " has been reported to have been received. We have no idea what transfer that is!!!!!!!!", LogOptions.def);
            }
        }
    }



    public class TransferRequestOutgoing
    {
        public int Id;


        private bool _requestDelivered = false;
        /// <summary>
        /// Read only while RequestDelivered is true, and by then the setter has replaced it with a
        /// real time.
        /// </summary>
        private float _requestDeliveredTime = -100;

        public bool RequestDelivered
        {
            get
            {
                return _requestDelivered;
            }
            set
            {
                // Setting the property to true again restamps the time and restarts the 4-second
                // wait, while setting it to false keeps the old time.
                _requestDelivered = value;
                if (value)
                {
                    _requestDeliveredTime = Time.time;
                }
            }
        }

        public bool RequestDeliveredAFewSecondsAgoOrMore
        {
            get
            {
                // For example, if delivery was marked at Time.time 10, this becomes true once
                // Time.time passes 14.
                return RequestDelivered && (Time.time - _requestDeliveredTime > 4);
            }
        }
        public Blueprint Blueprint { get; private set; }

        public TransferUsage Usage;

        public NetworkPlayer OriginatingPlayer;

        public TransferRequestReceiptManager Receipts = new TransferRequestReceiptManager();

        /// <summary>
        /// Usage defaults to OurTeam, which limits who sees the blueprint in GetFileSources.
        /// </summary>
        public TransferRequestOutgoing(Blueprint blueprint, NetworkPlayer networkPlayer, TransferUsage usage = TransferUsage.OurTeam)
        {
            Blueprint = blueprint;
            // The int overload of Random.Range excludes its maximum, so ids fall between 0 and
            // int.MaxValue - 1; nothing checks them against ids already in use.
            Id = UnityEngine.Random.Range(0, int.MaxValue);
            Usage = usage;
            OriginatingPlayer = networkPlayer;
        }



    }

}
