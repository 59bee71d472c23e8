/*
 * Records a retreating fleet with its blockader. Do applies BattleCausedScrap to each non-null
 * drone of every force in the fleet, and then to the force itself.
 */
using SeltaVel.Ftd.Planets.Instances;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class RetreatInfo
    {
        public IBattleFleet F;
        public bool WasInBattle;
        public IBlockadingFleet FBy;

        public RetreatInfo(IBattleFleet F, IBlockadingFleet FBy, bool wasInBattle)
        {
            this.F = F;
            this.FBy = FBy;
            this.WasInBattle = wasInBattle;
        }

        public void Do()
        {
            var forces = F.BattleForces;
            
            foreach (var force in forces)
            {
                foreach (var drone in force.DroneBattleForces)
                {
                    if (drone != null)
                    Do(drone);
                }
                Do(force);
            }
        }

        private void Do(IBattleForce ff)
        {
            ff.BattleCausedScrap();
        }
    }
}
