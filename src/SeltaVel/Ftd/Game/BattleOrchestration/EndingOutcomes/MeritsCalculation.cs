using System;
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.FromTheDepths.Game.Battle;
using UnityEngine;

namespace SeltaVel.Ftd.Game.BattleOrchestration.EndingOutcomes
{
    /// <summary>
    /// Scores the player's merit from how much force both sides had at the start and at the end of
    /// the battle.
    /// </summary>
    public class MeritsCalculation
    {
        private readonly float Merits;
        public float EnemyDestroyed => enemyStartSize - enemyEndSize;
        public readonly float enemyStartSize, enemyEndSize, ourStartSize, ourEndSize;
        public MeritsCalculation(BattleForceManager manager)
        {
            try
            {
                var ourForces = manager.PlayerTeam;

                // Every team except the player's own counts as an enemy, whatever its diplomatic
                // state.
                var enemyTeams = manager.Teams.Where(t => t.Team != GAME_STATE.MyTeam);

                enemyStartSize = 0;
                enemyEndSize = 0;

                ourStartSize = ourForces.TotalForcePointsAtStart;
                ourEndSize = ourForces.TotalForcePoints();

                foreach (var t in enemyTeams)
                {
                    enemyStartSize += t.TotalForcePointsAtStart;
                    enemyEndSize += t.TotalForcePoints();
                }

                Merits = MeritsCalc(enemyStartSize, enemyEndSize, ourStartSize, ourEndSize);
            }
            catch (Exception ex)
            {
                // When anything fails, merit is zero and the sizes are set to fixed numbers so
                // EnemyDestroyed and the other readers still get usable values.
                AdvLogger.LogException("Unhandled exception in Merits calculation", ex);
                Merits = 0;
                enemyStartSize = 100;
                enemyEndSize = 0;
                ourStartSize = 100;
                ourEndSize = 50;
            }
        }

        /// <summary>
        /// Returns 0 for any NaN or infinite input, and for a start size of zero or less on either
        /// side.
        /// </summary>
        public static float MeritsCalc(float enemyStartSize, float enemyEndSize, float ourStartSize, float ourEndSize)
        {
            if (float.IsNaN(enemyStartSize) || float.IsInfinity(enemyStartSize))
            {
                return 0;
            }

            if (float.IsNaN(enemyEndSize) || float.IsInfinity(enemyEndSize))
            {
                return 0;
            }

            if (float.IsNaN(ourStartSize) || float.IsInfinity(ourStartSize))
            {
                return 0;
            }

            if (float.IsNaN(ourEndSize) || float.IsInfinity(ourEndSize))
            {
                return 0;
            }

            if (ourStartSize <= 0)
            {
                return 0;
            }

            if (enemyStartSize <= 0)
            {
                return 0;
            }

            // Clamp everything that can't be negative, which in some cases with NaN it can
            enemyEndSize = Mathf.Clamp(enemyEndSize, 0, enemyStartSize);
            ourEndSize = Mathf.Clamp(ourEndSize, 0, ourStartSize);

            var enemyDestroyed = enemyStartSize - enemyEndSize;
            var weLost = ourStartSize - ourEndSize;

            var areWeMoreAdvanced =
                weLost / ourStartSize;

            var enemyProportionalLoss = enemyDestroyed / enemyStartSize;

            // Example: enemy 40000 down to 20000, ours 10000 down to 5000 gives sqrt(4) × 2 × (1 +
            // 0.5 − 0.5) = 4.
            var baseValue = 10000;

            var enemyTotalSizeFactor = Mathf.Sqrt(enemyStartSize / ourStartSize); //At the end of the day,
            //if we succeed, the bigger the enemy the better, but an enemy that's 10x bigger only makes us
            //some % better, so just a sqrt factor

            var bigNumberFactor = enemyDestroyed / baseValue; //Merits should be primarily
            //about how many enemies were actually defeated.

            var proportionalLossFactor = 1 + (enemyProportionalLoss - areWeMoreAdvanced); //This is almost purely a
            //bonus factor. If we lose 10 units and they lose 90, that should be rewarding. There can be negatives
            //if we take great numbers of losses (lose 80, and they lose 90), but that should be less common
            //More of a bonus differentiator between 100v20 and 100v30

            return enemyTotalSizeFactor * bigNumberFactor * proportionalLossFactor;
        }

        public void Award()
        {
            FtdAchievementAndStatListener.Instance.BattleMeritsAwarded(Merits);
        }
    }
}
