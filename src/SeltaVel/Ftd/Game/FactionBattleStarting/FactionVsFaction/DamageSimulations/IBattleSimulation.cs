/*
 * Simulates one offscreen force attacking another over a single time step.
 */
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.FactionVsFaction.DamageSimulations
{
    public interface IBattleSimulation
    {
        void SimulateAttack(IOffscreenBattleForce force, IOffscreenBattleForce target, float timeStep);
    }
}
