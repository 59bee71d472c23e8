
/*
 * Internal wiring for cRepair: server and HUD links, fixed update, and an arm count with a visual
 * flag.
 */
namespace SeltaVel.Ftd.Avatar
{
	internal interface I_c_cRepair
	{
		void unnetworked_Set_I_cRepair_sRepair(I_cRepair_sRepair i_cRepair_sRepair);

		void RunFixedUpdate();

		void SetNumberOfArms(bool areVisual, int i);

		void Set_I_cRepair_HUD(I_cRepair_HUD instance);
	}
}
