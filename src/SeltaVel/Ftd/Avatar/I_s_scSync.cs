/*
 * Exposes a NetworkViewID with its setter, a movement link setter, and
 * unnetworked_OnSerializeNetworkView.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_s_scSync
	{
		NetworkViewID ViewId { get; }

		void Set_I_scSync_sMovement(I_scSync_sMovement i_scSync_sMovement);

		void unnetworked_OnSerializeNetworkView();

		void SetNetworkViewID(NetworkViewID scNVID);
	}
}
