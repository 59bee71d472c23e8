/*
 * Tells the HUD whether repairs are on or off.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_cRepair_HUD
	{
		void SetRepairsOnOff(bool b);
	}
}
