/*
 * A battle participant acts by receiving the BattleForceManager through Play.
 */
namespace SeltaVel.FromTheDepths.Game.Battle
{
	public interface IPlayer
	{
		void Play(BattleForceManager B);
	}
}
