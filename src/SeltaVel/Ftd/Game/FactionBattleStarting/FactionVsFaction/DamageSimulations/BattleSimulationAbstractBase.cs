/*
 * Base class for offscreen damage simulations. It provides one shared damage estimate that blends
 * a force's fast- and slow-target weapon strength by how fast and high the target can go.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.FactionVsFaction.DamageSimulations
{
    public abstract class BattleSimulationAbstractBase : IBattleSimulation
    {
        public abstract void SimulateAttack(IOffscreenBattleForce force, IOffscreenBattleForce target,
            float timeStep);

        protected float DamageCalc(IOffscreenBattleForce force, IOffscreenBattleForce target,
            float timeStep)
        {
            var weaponMetrics = force.GetOffensiveStrengthMetrics();
            var fastPiercing = weaponMetrics.FastAndHighMaterial;
            var slowPiercing = weaponMetrics.SlowAndLowMaterial;

            // This is the share of the attacker's output that counts as fast-piercing, judged from
            // the target's top speed and maximum altitude.
            var proportionFast = StrengthTypeEvaluation.ProportionFastCalculation(target.TopSpeed, target.MaxAltitude);
            // Clamping keeps both weapon classes in play. A result of 1.0 becomes 0.95, and 0
            // becomes 0.05.
            proportionFast = proportionFast.Clamp(0.05f,0.95f);

            // For example, fast 100, slow 50, proportion 0.25, timestep 1 and effective health per
            // material 2 give (25 + 37.5) / 2 = 31.25.
            var damageAmount = (fastPiercing * proportionFast +
                                slowPiercing * (1-proportionFast)) * timeStep /
                               target.EffectiveHealthPerMaterial;

            // The blended value is scaled by 10, so the example above returns 312.5.
            return damageAmount * 10;
        }
    }
}
