/*
 * Tracks how far each recipient has got with one transfer. Each receipt holds one float per
 * player: -1 means not issued, 1 means fully received and values in between are progress. The
 * manager keeps at most one receipt per player through NewReceipt and measures receipts against
 * the expected recipient count.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Core;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Transfers.Internal
{
    public class TransferRequestReceipt
    {
        public readonly NetworkPlayer NetworkPlayer;
        private float _receiptMessage;

        public bool NotIssuedToPlayer => _receiptMessage == -1;

        public bool FullyReceived => _receiptMessage == 1;

        /// <summary>
        /// Clamping makes a not-issued receipt count as 0 toward progress.
        /// </summary>
        public float FractionReceived => Mathf.Clamp(_receiptMessage, 0f, 1f);


        public TransferRequestReceipt(NetworkPlayer player, float message)
        {
            NetworkPlayer = player;
            _receiptMessage = message;
        }

        public void SetMessage(float message)
        {
            _receiptMessage = message;
        }
    }

    public class TransferRequestReceiptManager
    {
        public List<TransferRequestReceipt> Receipts = new List<TransferRequestReceipt>();

        public void NewReceipt(NetworkPlayer player, float receiptMessage)
        {
            var byPlayer = GetByPlayer(player);
            if (byPlayer != null)
                byPlayer.SetMessage(receiptMessage);
            else
                Receipts.Add(new TransferRequestReceipt(player, receiptMessage));
        }

        public void PlayerDisconnected(NetworkPlayer player)
        {
            var byPlayer = GetByPlayer(player);
            if (byPlayer != null)
            {
                Receipts.Remove(byPlayer);
            }
        }

        public TransferRequestReceipt GetByPlayer(NetworkPlayer player)
        {
            return Receipts.FirstOrDefault(t => t.NetworkPlayer == player);
        }

        public bool TransferredToAllConnections()
        {
            // The server expects every player except itself, while a client sends only to the
            // server, so it expects exactly one recipient.
            var recipientCount = MultiplayerManager.Instance.Players.PlayerCount - 1;
            if (Net.IsClient) recipientCount = 1;
            var fullyReceivedCount = Receipts.Count(t => t.FullyReceived);
            return fullyReceivedCount == recipientCount;
        }

        public bool IsAPlayerMissingThisEntirely(bool wipeThemIfTheyAre = false)
        {
            var anyMissing = Receipts.Count(t => t.NotIssuedToPlayer) > 0;
            // The count is taken before the wipe, so the result reflects the receipts present on
            // entry.
            if (wipeThemIfTheyAre) Receipts = Receipts.Where(t => !t.NotIssuedToPlayer).ToList();
            return anyMissing;
        }

        public float TransferredFractionToAllConnections()
        {
            var recipientCount = MultiplayerManager.Instance.Players.PlayerCount - 1;
            if (Net.IsClient) recipientCount = 1;
            var receivedFractionSum = Receipts.Sum(t => t.FractionReceived);
            // For example, a server with three players expects two recipients, and receipts at 1
            // and 0.5 give 1.5 / 2 = 0.75. With no expected recipients the result is 1, so nothing
            // shows as pending.
            return recipientCount > 0 ? receivedFractionSum / recipientCount : 1f;
        }
    }
}
