using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Storage
{
	/// <summary>
	/// Full view of the fuel and ammo storage module; the stores are in the restricted view.
	/// </summary>
	public interface IStorage : IStorageRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
