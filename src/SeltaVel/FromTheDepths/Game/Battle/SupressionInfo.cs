/*
 * Wraps one suppressed force. Do applies BattleCausedScrap to each non-null drone first, then to
 * the force itself.
 */
using SeltaVel.Ftd.Planets.Instances;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class SupressionInfo
    {
        public IBattleForce f { get; }

        public SupressionInfo(IBattleForce force)
        {
            f = force;
        }

        public void Do()
        {
            var drones = f.DroneBattleForces;
            
            foreach (var drone in drones)
            {
                if (drone != null)
                Do(drone);
            }
            Do(f);
        }

        private void Do(IBattleForce ff)
        {
            ff.BattleCausedScrap();
        }
    }
}
