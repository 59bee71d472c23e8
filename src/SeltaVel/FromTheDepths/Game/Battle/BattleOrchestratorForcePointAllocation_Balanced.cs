/*
 * Sets each side's Allowance from its points still in the deck, scaled by one shared factor when
 * the total across sides exceeds AllowableBattlePoints. For example, 600 and 400 with a cap of 500
 * give a factor of 0.5 and allowances of 300 and 200, unrounded.
 */
using SeltaVel.Ftd.Planets.Instances;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class BattleOrchestratorForcePointAllocation_Balanced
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
                t.Allowance = t.TotalForcePointsRemainingInDeck() * multiplier;
            }
        }
    }
}
