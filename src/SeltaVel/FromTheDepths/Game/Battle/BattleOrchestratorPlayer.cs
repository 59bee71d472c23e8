using SeltaVel.FromTheDepths.Game.Battle;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    /// <summary>
    /// Brings the BattleOrchestrator's forces into play through the game's force playing logic.
    /// </summary>
    public class BattleOrchestratorPlayer : PlayerBase
    {
        /// <summary>
        /// Forces that are not a Force reach the call as null.
        /// </summary>
        public override void PlayForce(IBattleForce force)
        {
            ForcePlayingAndPulling.PlayForce(force as Force, PlayPullRequestSource.Game);
        }
    }
}
