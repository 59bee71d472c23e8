/*
 * Takes over a ConstructableController and gets or sets an integer weapon slot.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_world_cControl
	{
		void TryToTakeOverThisController(ConstructableController CC);

		int GetWeaponSlot();

		void SetWeaponSlot(int weaponSlot);
	}
}
