/*
 * Two repair arm states; idle is value 0 and so the default.
 */
namespace SeltaVel.Ftd.Avatar.Repair
{
	public enum enumRepairArmState
	{
		idle,
		active
	}
}
