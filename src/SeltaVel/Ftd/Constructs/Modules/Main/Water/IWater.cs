using SeltaVel.Environments.Oceans.Transparency;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Water
{
	/// <summary>
	/// Full view of the water module.
	/// </summary>
	public interface IWater : IWaterRestricted, IRestrictedModuleInterface, IFullModuleInterface, ITransparentRegion
	{
	}
}
