/*
 * Sync wiring: movement and control sources, an unnetworked serialise call, and setting up and
 * returning the NetworkViewID also read as ViewId.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_c_csSync
	{
		NetworkViewID ViewId { get; }

		void Set_I_csSync_cMovement(I_csSync_cMovement i_csSync_cMovement);

		void Set_I_csSync_cControl(I_csSync_cControl i_csSync_cControl);

		void unnetworked_OnSerializeNetworkView();

		NetworkViewID SetupAndReturnNetworkViewID();
	}
}
