/*
 * Phases of a battle: idle, preparing or battling.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Id;

namespace SeltaVel.FromTheDepths.Game.Battle
{
	public enum BattleState
	{
		Idle,
		Preparing,
		Battling
	}
}
