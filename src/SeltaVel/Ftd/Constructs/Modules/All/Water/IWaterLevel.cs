using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Water
{
	/// <summary>
	/// Full view of the water level module; everything callers use is in the restricted view.
	/// </summary>
	public interface IWaterLevel : IWaterLevelRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
