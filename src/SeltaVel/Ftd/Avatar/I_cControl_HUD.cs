/*
 * Feeds the HUD: control tips, weapon status, a MainConstruct, the remote controller state and the
 * player's aim point.
 */
using SeltaVel.Common.Controls.Hud;
using SeltaVel.Ftd.Avatar.Control;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_cControl_HUD
	{
		void SetControlTips(ContextualControlTips tips);

		void SetWeaponStatusReturn(WeaponStatusReturn WSR);

		void GiveConstructableStuff(MainConstruct C);

		void SetRemoteController(bool b);

		void SetAimPoint(PlayerProvidedAimPoint aimpoint);
	}
}
