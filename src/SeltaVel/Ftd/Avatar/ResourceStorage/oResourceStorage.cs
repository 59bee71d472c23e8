/*
 * Receives the Server_SetMode RPC on other players' avatars and ignores the mode.
 */
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.ResourceStorage
{
    public class oResourceStorage : MonoBehaviour, I_o_oResourceStorage
    {
        [RPC]
        void Server_SetMode(int mode)
        {
        }
    }
}
