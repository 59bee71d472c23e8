/*
 * A single gauge setting, AboveProc, valued 0.
 */
namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	public enum GiveGaugeSetting
	{
		AboveProc
	}
}
