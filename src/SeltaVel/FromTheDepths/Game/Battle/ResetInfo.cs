/*
 * Wraps one force. Do skips a deleted force and otherwise gives it a new BattleInfo; on the
 * non-client side it also pulls an in-play force and resets an out-of-play one.
 */
using SeltaVel.Core;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class ResetInfo
    {
        private readonly IBattleForce _force;

        public ResetInfo(IBattleForce f)
        {
            _force = f;
        }

        public void Do()
        {
            if (_force.Deleted)
            {
                return;
            }
            _force.BattleInfo = new BattleInfo();

            if (!Net.IsClient)
            {
                if (_force.State == enumForceState.InPlay)
                {
                    _force.PullIfAiControlled();
                }
                // State is read again after the pull, so a force that the pull leaves OutOfPlay
                // also gets its position reset.
                if (_force.State == enumForceState.OutOfPlay)
                {
                    _force.ResetPositionAfterBattle();
                }
            }
        }
    }
}
