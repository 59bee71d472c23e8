using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Buoyancy
{
	/// <summary>
	/// Restricted view of the buoyancy module; other modules only need to know it is there.
	/// </summary>
	public interface IBuoyancyRestricted : IRestrictedModuleInterface
	{
	}
}
