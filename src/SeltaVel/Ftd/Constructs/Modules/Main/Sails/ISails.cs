using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Sails
{
	/// <summary>
	/// Full view of the sails module.
	/// </summary>
	public interface ISails : ISailsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
