/*
 * Each call plays at most one force per side. That is the next unplayed force, played if its
 * BattleSizeMetric fits within Allowance minus points in play, or played anyway when the side has
 * nothing in play. With an Allowance of 500 and 400 in play, a force of 150 waits.
 */
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class PlayerBase : IPlayer
    {
        public void Play(BattleForceManager B)
        {
            foreach (BattleForce cheats in B.Teams)
            {
                var ff = cheats.NextUnplayedForce();

                if (ff != null && ff.BattleSizeMetric <= cheats.Allowance - cheats.TotalForcePointsInPlay())
                {
                    PlayForce(ff);
                }
                else if (ff != null && cheats.InPlayCount() == 0)
                {
                    PlayForce(ff);
                }
            }
        }

        public virtual void PlayForce(IBattleForce force)
        {
            force.State = enumForceState.InPlay;
        }
    }
}
