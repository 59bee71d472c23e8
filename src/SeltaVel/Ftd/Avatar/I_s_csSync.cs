/*
 * Exposes a UnityEngine NetworkViewID and takes it, plus movement and control collaborators,
 * through setters.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_s_csSync
	{
		NetworkViewID ViewId { get; }

		void Set_I_csSync_sMovement(I_csSync_sMovement i_csSync_sMovement);

		void Set_I_csSync_sControl(I_csSync_sControl i_csSync_sControl);

		void SetNetworkViewID(NetworkViewID csNVID);
	}
}
