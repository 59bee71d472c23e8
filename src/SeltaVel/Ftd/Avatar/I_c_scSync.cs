/*
 * Sync with a movement link and a NetworkViewID set from outside.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_c_scSync
	{
		NetworkViewID ViewId { get; }

		void Set_I_scSync_cMovement(I_scSync_cMovement i_csSync_cMovement);

		void SetNetworkViewID(NetworkViewID scNVID);
	}
}
