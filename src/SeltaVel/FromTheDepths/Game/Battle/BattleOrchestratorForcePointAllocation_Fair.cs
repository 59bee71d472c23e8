/*
 * Gives each side an Allowance from its points still in the deck, applying the shared factor cap
 * divided by total only when the total exceeds AllowableBattlePoints, then rounds up. With 600 and
 * 400 remaining and a cap of 700, the factor of 0.7 gives 420 and 280.
 */
using SeltaVel.Ftd.Planets.Instances;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class BattleOrchestratorForcePointAllocation_Fair
    {
        public void Allocate(BattleForceManager forceManager)
        {
            float battlePointsInDecks = forceManager.TotalForcePointsRemainingInDeck();

            float maxAllowable =
                InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints;

            float multiplier = 1;

            if (battlePointsInDecks > maxAllowable)
            {
                multiplier = maxAllowable / battlePointsInDecks;
            }

            foreach (var t in forceManager.Teams)
            {
                t.Allowance = Mathf.Ceil(t.TotalForcePointsRemainingInDeck() * multiplier);
            }
        }
    }
}
