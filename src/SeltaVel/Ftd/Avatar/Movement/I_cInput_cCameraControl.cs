/*
 * Camera mode and projectile-follow toggles, external focus with settings, and a detach call
 * returning a bool.
 */
namespace SeltaVel.Ftd.Avatar.Movement
{
	public interface I_cInput_cCameraControl
	{
		void ChangeCameraMode();

		void ChangeProjectileFollowMode();

		void FocusExternalCameraOnThis(FocusCameraSettings settings);

		bool DetachCameraCompletely();
	}
}
