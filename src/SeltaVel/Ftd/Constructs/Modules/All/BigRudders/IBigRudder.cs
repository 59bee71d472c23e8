using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.BigRudders
{
	/// <summary>
	/// Full view of the big rudder module.
	/// </summary>
	public interface IBigRudder : IBigRudderRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
