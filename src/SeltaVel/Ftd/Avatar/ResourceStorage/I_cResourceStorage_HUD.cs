/*
 * Receives the current PlayerResourceProcurementMode, either Idle or Give.
 */
namespace SeltaVel.Ftd.Avatar.ResourceStorage
{
	public interface I_cResourceStorage_HUD
	{
		void SetMode(PlayerResourceProcurementMode mode);
	}
}
