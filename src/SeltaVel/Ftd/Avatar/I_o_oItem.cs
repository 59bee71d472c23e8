/*
 * Wiring for oItem: movement and selector links, gunner reward logger, player index and search
 * terms, with a fixed update run. Unlike I_c_cItem, it has no RunUpdate.
 */
using SeltaVel.Ftd.DamageLogging;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_o_oItem
	{
		void Set_I_All_Movement(I_All_Movement i_All_Movement);

		void RunFixedUpdate();

		void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance);

		void SetGunnerReward(IDamageLogger instance);

		void SetPlayerIndex(int playerIndex);

		void SetSearchTerms(string name);
	}
}
