using UnityEngine;
using SeltaVel.Common.Colliders;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;

namespace SeltaVel.Ftd.Avatar.Interact
{
    // Checks for interaction with a Block (Opening and Closing of doors, using elevators, Switching a reverser on or off - Communication witht the server.
    internal class sInteract : MonoBehaviour, I_cInteract_sInteract, I_s_sInteract
    {

        /// <summary>
        /// Server side: looks up the block and syncs its state to the client that sent the call.
        /// </summary>
        [RPC]
        public void Server_LookingAtThisBlock(NetworkViewID CnetworkView, Vector3 LP, NetworkMessageInfo info)
        {
            var block = NetworkViewConverter.NVIDandLP2B(CnetworkView, LP);
            if (block)
                block.Syncronise(info.sender);
        }

        public void RunFixedUpdate()
        {
            
        }
    }
}
