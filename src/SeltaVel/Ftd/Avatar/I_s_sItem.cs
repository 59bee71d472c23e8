/*
 * Item contract wired through setters for an I_sItem_oItem, movement, a selector, an
 * IDamageLogger, a NetworkPlayer, a player index and a search-term string, exposing
 * RunFixedUpdate.
 */
using SeltaVel.Ftd.DamageLogging;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_s_sItem
	{
		void RunFixedUpdate();

		void Set_I_sItem_oItem(I_sItem_oItem isItem_oItem);

		void Set_I_All_Movement(I_All_Movement i_All_Movement);

		void Set_I_All_ConstructableSelector(I_All_ConstructableSelector i_All_ConstructableSelector);

		void SetGunnerReward(IDamageLogger instance);

		void SetNetworkPlayer(NetworkPlayer NP);

		void SetPlayerIndex(int playerIndex);

		void SetSearchTerms(string name);
	}
}
