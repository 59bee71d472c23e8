/*
 * Control contract wired through setters for movement, a NetworkPlayer, an IDamageLogger, a team
 * ObjectId and a constructable selector, exposing CheckDirection and ControlControllers for the
 * caller to run.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.DamageLogging;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_s_sControl
	{
		void CheckDirection();

		void ControlControllers();

		void unnetworked_Set_I_sControl_cControl(I_sControl_cControl i_sControl_cControl);

		void Set_I_All_Movement(I_All_Movement i_All_Movement);

		void SetNetworkPlayer(NetworkPlayer networkPlayer);

		void SetGunnerReward(IDamageLogger gunnerReward);

		void SetTeam(ObjectId team);

		void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance);
	}
}
