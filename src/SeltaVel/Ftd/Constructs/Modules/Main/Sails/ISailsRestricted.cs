using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Sails
{
	/// <summary>
	/// Restricted view of the sails module.
	/// </summary>
	public interface ISailsRestricted : IRestrictedModuleInterface
	{
	}
}
