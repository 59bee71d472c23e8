using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Calculations
{
	/// <summary>
	/// Full view of the main construct calculations module.
	/// </summary>
	public interface IMainCalculations : IMainCalculationsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
