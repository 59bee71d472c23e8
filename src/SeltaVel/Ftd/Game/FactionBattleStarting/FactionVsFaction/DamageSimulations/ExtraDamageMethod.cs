/*
 * Turns the shared damage estimate into a fraction of the target's blueprint material cost and
 * adds it to the target's accumulated ExtraDamage.
 */
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.FactionVsFaction.DamageSimulations
{
    public class ExtraDamageMethod : BattleSimulationAbstractBase
    {
        public override void SimulateAttack(IOffscreenBattleForce force, IOffscreenBattleForce target,
            float timeStep)
        {
            var ratio = DamageCalc(force, target, timeStep);

            // For a near-zero cost, this sets ExtraDamage to exactly 1 instead of dividing by a
            // tiny number.
            if (target.MaterialCostOfBlueprint < 0.001f)
            {
                target.ExtraDamage = 1;
                return;
            }

            // For example, 312.5 damage against a cost of 1250 adds 0.25.
            var asAFractionOfTarget = ratio / target.MaterialCostOfBlueprint;

            target.ExtraDamage += asAFractionOfTarget;
        }
    }
}
