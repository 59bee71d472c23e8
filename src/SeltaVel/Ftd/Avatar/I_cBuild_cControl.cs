/*
 * Tells the control part whether build mode is on.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_cBuild_cControl
	{
		void SetBuildMode(bool b);
	}
}
