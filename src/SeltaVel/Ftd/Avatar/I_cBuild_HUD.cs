/*
 * Pushes selected block details and build mode on or off to the HUD.
 */
using SeltaVel.Ftd.Avatar.HUD;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_cBuild_HUD
	{
		void SetSelectedBlockDetails(BuildInfo info);

		void SetBuildMode(bool b);
	}
}
