using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Paths
{
	/// <summary>
	/// Restricted view of the paths module; block changes are only reported through the full view.
	/// </summary>
	public interface IPathsRestricted : IRestrictedModuleInterface
	{
	}
}
