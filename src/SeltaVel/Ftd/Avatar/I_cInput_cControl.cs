/*
 * Weapon control from input: set or step the weapon slot, fire or cease fire, and get the control
 * module.
 */
using SeltaVel.Ftd.Avatar.Control;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_cInput_cControl
	{
		void SetWeaponSlot(int weaponSlot);

		void IncreaseWeaponSlot();

		void DecreaseWeaponSlot();

		void Fire(bool inBuildMode = false);

		ConstructableControlModule GetControlModule();

		void CeaseFire();
	}
}
