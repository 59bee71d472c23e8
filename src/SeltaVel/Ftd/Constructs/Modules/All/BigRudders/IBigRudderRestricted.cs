using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.BigRudders
{
	/// <summary>
	/// Restricted view of the big rudder module.
	/// </summary>
	public interface IBigRudderRestricted : IRestrictedModuleInterface
	{
	}
}
