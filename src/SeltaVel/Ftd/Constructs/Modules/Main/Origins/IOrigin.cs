using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Origins
{
	/// <summary>
	/// Full view of the origin block module.
	/// </summary>
	public interface IOrigin : IOriginRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
