using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Ai
{
	/// <summary>
	/// Restricted view of the main construct AI module.
	/// </summary>
	public interface IAiRestricted : IRestrictedModuleInterface
	{
	}
}
