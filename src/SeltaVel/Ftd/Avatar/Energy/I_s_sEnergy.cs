/*
 * Takes its movement, health and energy collaborators and a UnityEngine NetworkPlayer through
 * setters, and exposes RunFixedUpdate.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Energy
{
	public interface I_s_sEnergy
	{
		void Set_I_sEnergy_sMovement(I_sEnergy_sMovement instance);

		void Set_I_sEnergy_sHealth(I_sEnergy_sHealth instance);

		void Set_I_sEnergy_cEnergy(I_sEnergy_cEnergy instance);

		void SetNetworkPlayer(NetworkPlayer NP);

		void RunFixedUpdate();
	}
}
