/*
 * Sets build mode with a revert flag, signals control mode changes, and returns the build orbit
 * distance.
 */
namespace SeltaVel.Ftd.Avatar.Movement
{
	public interface I_cBuild_cCameraControl
	{
		void SetBuildMode(bool b, bool revertToOldCamera);

		void ControlModeChanged();

		float GetBuildOrbitDistance();
	}
}
