using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Weapons
{
	/// <summary>
	/// Full view of the main construct weapons module.
	/// </summary>
	public interface IMainWeapons : IMainWeaponsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
