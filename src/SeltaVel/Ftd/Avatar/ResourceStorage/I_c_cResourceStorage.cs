/*
 * Takes its two SetMode receivers, I_cResourceStorage_sResourceStorage and I_cResourceStorage_HUD,
 * through setters.
 */
namespace SeltaVel.Ftd.Avatar.ResourceStorage
{
	public interface I_c_cResourceStorage
	{
		void Set_I_cResourceStorage_sResourceStorage(I_cResourceStorage_sResourceStorage instance);

		void Set_I_cResourceStorage_HUD(I_cResourceStorage_HUD instance);
	}
}
