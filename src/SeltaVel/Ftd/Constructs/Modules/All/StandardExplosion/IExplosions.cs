using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	/// <summary>
	/// Full view of the explosions module; everything callers use is in the restricted view.
	/// </summary>
	public interface IExplosions : IExplosionsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
