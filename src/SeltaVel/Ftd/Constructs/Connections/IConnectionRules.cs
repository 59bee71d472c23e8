using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Connections
{
	/// <summary>
	/// Full view of the connection rules module; everything callers use is in the restricted view.
	/// </summary>
	public interface IConnectionRules : IConnectionRulesRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
