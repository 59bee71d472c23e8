using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.RepairMarking
{
	/// <summary>
	/// Full view of the repair marking module.
	/// </summary>
	public interface IRepairMarking : IRepairMarkingRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
