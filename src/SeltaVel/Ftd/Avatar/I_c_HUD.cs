/*
 * Gives the HUD its movement link, team id and weapon control module.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Avatar.Control;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_c_HUD
	{
		void Set_I_All_Movement(I_All_Movement instance);

		void SetTeam(ObjectId team);

		void SetWeaponControl(WeaponControlModule instance);
	}
}
