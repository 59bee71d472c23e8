/*
 * Coordinates blueprint transfers between players. A lazily created singleton owns one incoming
 * and one outgoing manager and polls both from a recurring game event, and the methods prefixed
 * with an underscore are entry points for received network calls. Sending queues two transfer RPCs
 * in order: an announcement of the request, then the serialised blueprint. Receiving deserialises
 * the bytes, remaps the block ids and passes the blueprint to the incoming manager.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Serialisation.BinaryFormatting;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Transfers.Incoming;
using SeltaVel.Ftd.Multiplayer.Transfers.Outgoing;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Transfers
{
    public class BlueprintTransfer
    {
        private static BlueprintTransfer _instance;

        private BlueprintTransfer()
        {
            // Polling starts on the first access to Instance and then runs CheckStatus on every
            // Twice_Second event.
            GameEvents.Twice_Second.RegWithEvent(CheckStatus);
            Incoming = new IncomingManager();
            Outgoing = new OutgoingManager();
        }

        public static BlueprintTransfer Instance => _instance ?? (_instance = new BlueprintTransfer());

        public IncomingManager Incoming { get; }

        public OutgoingManager Outgoing { get; }

        public void ClearOut()
        {
            Incoming.Requests.Clear();
            Outgoing.Requests.Clear();
        }

        /// <summary>
        /// Drops external-save transfers locally only, whereas RemoveExternalSaves also asks for
        /// each outgoing one to be removed by RPC.
        /// </summary>
        public void ClearOutSaveTransfers()
        {
            Incoming.Requests = Incoming.Requests.Where(t => t.Usage != TransferUsage.ExternalSave).ToList();
            Outgoing.Requests = Outgoing.Requests.Where(t => t.Usage != TransferUsage.ExternalSave).ToList();
        }

        public void RemoveExternalSaves()
        {
            foreach (var tr in Outgoing.Requests)
                if (tr.Usage == TransferUsage.ExternalSave)
                {
                    // The id is read into a local so the queued RPC lambda captures that value.
                    var id = tr.Id;
                    InstantComs.GetSingleton()
                        .SendRpc(new RpcRequest(n => ServerOutgoingRpcs.RemoveTransfer(n, id)));
                }
            Outgoing.Requests = Outgoing.Requests.Where(t => t.Usage != TransferUsage.ExternalSave).ToList();
        }

        public void _Client_Remove(int id)
        {
            Incoming.Requests = Incoming.Requests.Where(t => t.Id != id).ToList();
        }

        private void CheckStatus(ITimeStep dt)
        {
            Incoming.CheckStatus();
            Outgoing.CheckStatus();
        }

        public bool HasThisBeenSent(Blueprint bp)
        {
            return Outgoing.Requests.Any(t => t.Blueprint.SameAs(bp));
        }

        /// <summary>
        ///     A player telling the server it knows.
        /// </summary>
        public void _ReportReceivedToSender(int id, NetworkPlayer player)
        {
            Outgoing.ReceiverReportsReceived(id, player);
        }

        public void _NewRequest(int requestId, TransferUsage usage, NetworkPlayer player)
        {
            var transferRequestIncoming = new TransferRequestIncoming(requestId, usage, player);
            Incoming.AddRequest(transferRequestIncoming);
        }

        public void _ReceiveFullBlueprint(int requestId, byte[] serializedBlueprint, NetworkPlayer player)
        {
            // If deserialisation yields null, the bytes are dropped and the incoming manager is
            // not told.
            var blueprint = BinaryFormatHelper.FromBytes<Blueprint>(serializedBlueprint);
            if (blueprint != null)
            {
                var blueprintSerialiser = new BlueprintSerialiser();
                blueprintSerialiser.AfterReceiving(blueprint);
                Incoming.BlueprintReceived(requestId, blueprint);
            }
        }

        public int SendBlueprint(Blueprint blueprint, NetworkPlayer networkPlayerOfSender, TransferUsage usage,
            int idToUse = -1)
        {
            var transferRequestOutgoing =
                new TransferRequestOutgoing(blueprint, networkPlayerOfSender, usage);
            // A value of -1 keeps the id the new request assigned itself; any other value
            // overrides it before the request is stored and sent.
            if (idToUse != -1)
            {
                transferRequestOutgoing.Id = idToUse;
            }

            Outgoing.AddRequest(transferRequestOutgoing);
            return SendTransferRequest(transferRequestOutgoing);
        }

        public int SendTransferRequest(TransferRequestOutgoing tr)
        {
            // A client sends only to the server, while the server sends to every other connection.
            var target = Net.IsClient ? RPCMode.Server : RPCMode.Others;
            tr.RequestDelivered = false;
            Coms.AddTransferRpc(new RpcRequest(n =>
                BlueprintTransferRpcs.NewRequest(n, target, tr.Id, (int) tr.Usage, tr.OriginatingPlayer))
            {
                // RequestDelivered is cleared just above and becomes true only when this
                // announcement RPC is called.
                FnOnCall = () => tr.RequestDelivered = true
            });
            BlueprintSerialiser blueprintSerialiser = new BlueprintSerialiser();
            // This must come before ToBytes, because it writes the id-to-GUID table into the
            // blueprint, and the receiver's AfterReceiving reads that table.
            blueprintSerialiser.PrepareForSending(tr.Blueprint);
            var bytesToTransfer = BinaryFormatHelper.ToBytes(tr.Blueprint);
            Coms.AddTransferRpc(new RpcRequest(n =>
                BlueprintTransferRpcs.ReceiveFullBlueprint(n, target, tr.Id, bytesToTransfer)));
            return tr.Id;
        }
    }
}
