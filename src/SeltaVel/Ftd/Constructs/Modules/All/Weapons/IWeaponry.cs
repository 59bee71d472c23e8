using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Weapons
{
	/// <summary>
	/// Full view of a construct's weapon registry; everything callers use is in the restricted view.
	/// </summary>
	public interface IWeaponry : IWeaponryRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
