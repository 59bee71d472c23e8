/*
 * Collects pending attacks between fleets and decides when one becomes a battle. Each sighting
 * passed to StartFound adds 5 seconds of waiting to the attacker's record. GetReadyToLaunch hands
 * back the first record whose waiting passes the faction or player threshold. RemoveOldBattles
 * drops records that went stale or involve deleted fleets, and PromptScreenForBattle shows a
 * countdown for the first record that involves a player. BattleStarts is the shared state, and
 * StartFound never adds a second record for an attacker that already has one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

namespace SeltaVel.Ftd.Game.FactionBattleStarting
{
    /// <summary>
    ///     Container class - a fleet that attacks will be in here for 2 minutes with the same enemy fleet
    /// </summary>
    public class BattleStartContainer
    {
		public static ILocFile _locFile;

        static BattleStartContainer()
        {
            // The static constructor runs once, before the class is first used.
            _locFile = Loc.GetFile("Game_FactionBattleStarting_BattleStartContainer");
        }

        public List<AIBattleStartInfo> BattleStarts = new List<AIBattleStartInfo>();

        /// <summary>
        /// Throws if a fleet is set to attack itself. If the target is already recorded attacking
        /// this fleet, the sighting is dropped so the pair never holds two mirrored records. A new
        /// target replaces the record but carries over its waiting, so changing target does not
        /// restart the countdown, while FactionVsFaction is worked out again for the new pair.
        /// </summary>
        public void StartFound(IBattleFleet fleet, IBattleFleet toAttack)
        {
            if (fleet == toAttack)
            {
                throw new Exception("The fleets are the same");
            }
            AIBattleStartInfo aiBattleStartInfo = null;
            foreach (var b in this.BattleStarts)
            {
                AIBattleStartInfo.MatchType match = b.IsMatch(fleet, toAttack);
                if (match == AIBattleStartInfo.MatchType.Attacker)
                {
                    aiBattleStartInfo = b;
                }
                else if (match == AIBattleStartInfo.MatchType.Reverse)
                {
                    return;
                }
            }
            if (aiBattleStartInfo == null)
            {
                aiBattleStartInfo = new AIBattleStartInfo(fleet, toAttack);
                this.BattleStarts.Add(aiBattleStartInfo);
            }
            else if (aiBattleStartInfo.ToAttack != toAttack)
            {
                AIBattleStartInfo replacement = new AIBattleStartInfo(fleet, toAttack);
                replacement.WaitingDuring = aiBattleStartInfo.WaitingDuring;
                this.BattleStarts[this.BattleStarts.IndexOf(aiBattleStartInfo)] = replacement;
                aiBattleStartInfo = replacement;
            }
            // Each sighting adds 5, so a record seen three times has WaitingDuring 15. Refreshing
            // ValidityTime here keeps RemoveOldBattles from expiring a pair that is still being
            // sighted.
            aiBattleStartInfo.WaitingDuring += 5f;
            aiBattleStartInfo.ValidityTime.Now();
            aiBattleStartInfo.ToAttack = toAttack;
        }

        public bool GetReadyToLaunch(out AIBattleStartInfo toLaunch)
        {
            // Takes the first record in list order whose waiting strictly exceeds its threshold.
            // Faction-only pairs use FactionBattleStart and all others use PlayerBattleStart.
            toLaunch = BattleStarts.FirstOrDefault(bs => bs.WaitingDuring > (bs.FactionVsFaction ? CampaignConstants.FactionBattleStart : CampaignConstants.PlayerBattleStart));
            if (toLaunch != null)
            {
                if (!toLaunch.FactionVsFaction)
                {
                    // Launching a player battle also drops every other pending player record.
                    // Faction-vs-faction records are kept. A faction launch removes only itself.
                    BattleStarts.RemoveAll(t => !t.FactionVsFaction);
                }
                else
                {
                    BattleStarts.Remove(toLaunch);
                }
                return true;
            }
            return false;
        }

        public void RemoveOldBattles()
        {
            // A record expires once ValidityTime.Since reaches 10, meaning no StartFound call
            // refreshed it in that time. It also expires when either fleet is deleted.
            BattleStarts.RemoveAll(bs => bs.ValidityTime.Since >= 10f || bs.Attacker.Deleted || bs.ToAttack.Deleted);
        }

        public void PromptScreenForBattle()
        {
            if (BattleStarts.Count > 0 && !Core.Constants.Get.IsUnitTesting)
            {
                foreach (var aiBattleStartInfo in BattleStarts)
                {
                    if (!aiBattleStartInfo.FactionVsFaction)
                    {
                        // The key is the sum of both Id hashes, so repeated prompts for one pair
                        // update a single InfoStore entry. Because addition is symmetric, A
                        // attacking B and B attacking A share the same key.
                        int infoId = aiBattleStartInfo.Attacker.Id.GetHashCode() + aiBattleStartInfo.ToAttack.Id.GetHashCode();
                        // The countdown shown is 120 minus the waiting, rounded. For example,
                        // WaitingDuring 35 shows 85s.
                        string stringToDisplay = _locFile.Format("String_FleetPlanningToAttack", "{0}'s fleet, {1}, is planning to attack {2} in {3}s", Extensions.FactionSpec(aiBattleStartInfo.Attacker.FactionId).Name, aiBattleStartInfo.Attacker.GetNameWithStatus(), aiBattleStartInfo.ToAttack.GetNameWithStatus(), Mathf.RoundToInt(120f - aiBattleStartInfo.WaitingDuring));
                        InfoStore.Add(infoId, stringToDisplay);
                        // The same text is also sent as a HUD message over RPC, but only from the
                        // server.
                        if (Core.Net.IsServer)
                        {
                            Coms.AddRpc(new RpcRequest(delegate (UnityEngine.NetworkView n)
                            {
                                Multiplayer.NetworkCommunication.ServerOutgoingRpcs.SendHUDInfoMessage(n, stringToDisplay);
                            }));
                        }
                        // Only the first player record in the list is announced on each call.
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            BattleStarts.Clear();
        }
    }
}
