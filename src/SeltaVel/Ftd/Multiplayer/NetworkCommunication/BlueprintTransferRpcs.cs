/*
 * Thin wrappers that send blueprint-transfer RPCs through a supplied NetworkView, each under the
 * same RPC name as the method except the host report. The two methods that target one
 * NetworkPlayer first ask MultiplayerManager whether that player is still connected, and if not
 * they only log and send nothing. The others send with the RPCMode they are given, or straight to
 * the server.
 */
using SeltaVel.Core.Logger;
using SeltaVel.FromTheDepths.Multiplayer;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.NetworkCommunication
{
    public static class BlueprintTransferRpcs
    {
        #region Delegates
        /// <summary>
        /// Delegate signature for sending one array-transfer chunk: a request id, the byte chunk
        /// and the integers that place it within the transfer.
        /// </summary>
        public delegate void ArrayTransDelegate(NetworkView n, RPCMode mode, int requestID, byte[] bytes, int UID, int level, int instance, int level1Instance, int infoID, int infoSet, int maxSets, int elements);
        #endregion

        public static void ReportReceivedToSender(NetworkView n,NetworkPlayer toSendTo, int Id)
        {
            // A player who has already left gets no RPC; the call is dropped, not retried.
            if (MultiplayerManager.Instance.Players.IsConnected(toSendTo))
            {
                n.RPC("ReportReceivedToSender", toSendTo, Id);
            }
            else
            {
                AdvLogger.LogInfo("Player no longer connected so no RPC will be sent- ReportReceivedToSender",LogOptions.NoStackTrace);
            }
            
        }
        public static void ReportReceivedToHost(NetworkView n, int Id)
        {
            // Goes to the server but reuses the "ReportReceivedToSender" RPC name, so the server
            // receives it under that same name.
            n.RPC("ReportReceivedToSender", RPCMode.Server, Id);
        }
        public static void NewRequest(NetworkView n,RPCMode mode,int transferId,int usage,NetworkPlayer originalPlayer)
        {

            n.RPC("NewRequest",mode, transferId,usage, originalPlayer);
        }
        public static void ReceiveFullBlueprint(NetworkView n, RPCMode mode, int requestID, byte[] SerializedBlueprint)
        {
            n.RPC("ReceiveFullBlueprint", mode, requestID, SerializedBlueprint);
        }

        public static void RequestUpdateOnIncoming(NetworkView n,RPCMode mode, int incomingId)
        {
            n.RPC("RequestUpdateOnIncoming",mode, incomingId);
        }

        public static void GiveUpdateOnIncoming(NetworkView n,NetworkPlayer toSendTo,int incomingId,float message)
        {
            if (MultiplayerManager.Instance.Players.IsConnected(toSendTo))
            {
                n.RPC("GiveUpdateOnIncoming",toSendTo, incomingId, message);
            }
            else
            {
                AdvLogger.LogInfo("Player no longer connected so no RPC will be sent- GiveUpdateOnIncoming",LogOptions.NoStackTrace);
            }

        }
    }
}
