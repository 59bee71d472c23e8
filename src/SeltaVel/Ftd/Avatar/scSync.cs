/*
 * Holds the avatar's movement components for the client, server and other-player roles, and owns
 * the avatar's NetworkView. SetNetworkViewID adds the view with the given ID and makes it observe
 * this component with unreliable state sync. OnSerializeNetworkView writes and reads nothing.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace SeltaVel.Ftd.Avatar
{
    class scSync : MonoBehaviour, I_c_scSync, I_s_scSync, I_o_scSync
    {
        #region new bloody sync stuff!

        public void Set_I_scSync_cMovement(I_scSync_cMovement i_scSync_cMovement)
        {
            this.i_scSync_cMovement = i_scSync_cMovement;
        }

        public void Set_I_scSync_sMovement(I_scSync_sMovement i_scSync_sMovement)
        {
            this.i_scSync_sMovement = i_scSync_sMovement;
        }

        public void Set_I_scSync_oMovement(I_scSync_oMovement i_scSync_oMovement)
        {
            this.i_scSync_oMovement = i_scSync_oMovement;
        }


        public I_scSync_cMovement i_scSync_cMovement;
        public I_scSync_sMovement i_scSync_sMovement;
        private I_scSync_oMovement i_scSync_oMovement = null;

        #endregion


        public NetworkViewID ViewId
        {
            // Before SetNetworkViewID runs there is no view, so a default NetworkViewID is
            // returned.
            get { return NV == null ? new NetworkViewID() : NV.viewID; }
        }

        private NetworkView NV;

        public void SetNetworkViewID(NetworkViewID NVID)
        {
            NV = gameObject.AddComponent<NetworkView>();
            NV.viewID = NVID;

            // Observing this component makes Unity's legacy networking call OnSerializeNetworkView
            // below for this view.
            NV.observed = this;
            NV.stateSynchronization = NetworkStateSynchronization.Unreliable;
        }

        public void unnetworked_OnSerializeNetworkView()
        {
        }

        public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
        {
        }
    }
}
