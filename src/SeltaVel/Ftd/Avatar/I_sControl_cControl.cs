/*
 * Calls on cControl: a weapon status return, notices that a projectile was fired, given by
 * NetworkViewID, by pool index and pool or as an IProjectileFollow, and setting or clearing the
 * controller.
 */
using SeltaVel.Ftd.Game.Pools;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_sControl_cControl
	{
		void unnetworked_Client_ReceiveWSR(WeaponStatusReturn WSR);

		void Client_ThisProjectileFired(NetworkViewID NVID);

		void Client_ThisProjectileFiredByPoolIndex(int poolIndex, int pool);

		void unnetworked_Client_ThisProjectileFired(IProjectileFollow P);

		void Client_SetController(NetworkViewID NVID, Vector3 LP);

		void unnetworked_Client_SetController(ConstructableController CC);

		void Client_SetControllerNull();
	}
}
