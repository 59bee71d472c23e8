/*
 * Same SetMode signature as I_cResourceStorage_HUD, taking a PlayerResourceProcurementMode.
 */
namespace SeltaVel.Ftd.Avatar.ResourceStorage
{
	public interface I_cResourceStorage_sResourceStorage
	{
		void SetMode(PlayerResourceProcurementMode mode);
	}
}
