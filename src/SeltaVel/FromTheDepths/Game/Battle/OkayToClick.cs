/*
 * None is zero, so a field of this enum that is never assigned reads None.
 */
namespace SeltaVel.FromTheDepths.Game.Battle
{
	public enum OkayToClick
	{
		None,
		ShowTimerAndAllowCancel,
		ShowTimerAndAllowClick
	}
}
