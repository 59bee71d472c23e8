/*
 * Takes an I_cEnergy_HUD through a setter and exposes RunFixedUpdate.
 */
namespace SeltaVel.Ftd.Avatar.Energy
{
	public interface I_c_cEnergy
	{
		void RunFixedUpdate();

		void Set_cEnergy_HUD(I_cEnergy_HUD instance);
	}
}
