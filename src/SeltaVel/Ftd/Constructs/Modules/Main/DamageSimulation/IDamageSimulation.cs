using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.DamageSimulation
{
	/// <summary>
	/// Full view of the damage simulation module.
	/// </summary>
	public interface IDamageSimulation : IDamageSimulationRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
