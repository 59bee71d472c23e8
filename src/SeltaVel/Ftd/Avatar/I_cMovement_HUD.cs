/*
 * Tells the HUD which camera state is active.
 */
using SeltaVel.Ftd.Avatar.Movement;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_cMovement_HUD
	{
		void SetCameraState(enumCameraState CS);
	}
}
