using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.DamageSimulation
{
	/// <summary>
	/// Restricted view of the damage simulation module.
	/// </summary>
	public interface IDamageSimulationRestricted : IRestrictedModuleInterface
	{
	}
}
