/*
 * Gives health a HUD link and a fixed update call.
 */
using SeltaVel.Ftd.Avatar.Health;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_c_cHealth
	{
		void RunFixedUpdate();

		void Set_I_cHealth_HUD(I_cHealth_HUD i_cHealth_HUD);
	}
}
