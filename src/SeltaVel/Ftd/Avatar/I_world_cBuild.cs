/*
 * Exposes RemoteCallToStartBuildOnThisConstructable for an AllConstruct, and ControlModeChanged.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_world_cBuild
	{
		void RemoteCallToStartBuildOnThisConstructable(AllConstruct C);

		void ControlModeChanged();
	}
}
