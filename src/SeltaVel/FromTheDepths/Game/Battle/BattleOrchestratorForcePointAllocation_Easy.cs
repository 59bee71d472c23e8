/*
 * Bases each side's Allowance on its points recorded at launch, so the allowance does not shrink
 * as forces leave the deck. It scales by cap divided by total when the total exceeds the cap, then
 * rounds up: 233.1 becomes 234.
 */
using SeltaVel.Ftd.Planets.Instances;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class BattleOrchestratorForcePointAllocation_Easy
    {
        public void Allocate(BattleForceManager forceManager)
        {
            float battlePointsInDecks = forceManager.TotalForcePointsAtStart();

            float maxAllowable =
                InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints;

            float multiplier = 1;

            if (battlePointsInDecks > maxAllowable)
            {
                multiplier = maxAllowable / battlePointsInDecks;
            }

            foreach (var t in forceManager.Teams)
            {
                t.Allowance = Mathf.Ceil(t.TotalForcePointsAtStart * multiplier);
            }
        }
    }
}
