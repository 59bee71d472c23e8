using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.RepairMarking
{
	/// <summary>
	/// Restricted view of the repair marking module; the module works on its own once linked up.
	/// </summary>
	public interface IRepairMarkingRestricted : IRestrictedModuleInterface
	{
	}
}
