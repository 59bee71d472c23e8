using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Wings
{
	/// <summary>
	/// Full view of the wings module; everything callers use is in the restricted view.
	/// </summary>
	public interface IWings : IWingsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
