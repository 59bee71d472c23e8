using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Projections
{
	/// <summary>
	/// Restricted view of the sub-construct projection module; projecting is only on the full view.
	/// </summary>
	public interface ISubConstructableProjectionRestricted : IRestrictedModuleInterface
	{
	}
}
