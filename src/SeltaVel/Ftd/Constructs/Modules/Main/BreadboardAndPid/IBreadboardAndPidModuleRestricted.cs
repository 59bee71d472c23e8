using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.BreadboardAndPid
{
	/// <summary>
	/// Restricted view of the breadboard and PID module; adding and removing is only on the full view.
	/// </summary>
	public interface IBreadboardAndPidModuleRestricted : IRestrictedModuleInterface
	{
	}
}
