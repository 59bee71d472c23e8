/*
 * Switches the profile's simple build mode on or off. The control-mode change is only signalled
 * when the stored value really changes. If no client interface exists, the null-conditional skips
 * the signal but still writes the value.
 */
using SeltaVel.Ftd.Avatar;
using SeltaVel.PlayerProfiles;

public static class StaticOptionsManager
{
	public static bool multiplayer = true;

	public static bool ShowMouseCursor = false;

	public static void SetBuildModeSimpleOnOff(bool useSimple)
	{
		MBuild_Ftd module = ProfileManager.Instance.GetModule<MBuild_Ftd>();
		if (useSimple && !module.SimpleBuildMode)
		{
			module.SimpleBuildMode = true;
			ClientInterface.GetInterface()?.Get_I_world_cBuild().ControlModeChanged();
		}
		else if (!useSimple && module.SimpleBuildMode)
		{
			module.SimpleBuildMode = false;
			ClientInterface.GetInterface()?.Get_I_world_cBuild().ControlModeChanged();
		}
	}
}
