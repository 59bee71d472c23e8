using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Ai
{
	/// <summary>
	/// Full view of the main construct AI module.
	/// </summary>
	public interface IAi : IAiRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
