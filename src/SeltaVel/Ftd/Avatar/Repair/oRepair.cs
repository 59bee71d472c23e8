/*
 * Repair arms as seen on other players' avatars: the targeting RPCs are passed straight to the
 * shared bRepair logic.
 */
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Repair
{
    class oRepair : bRepair, I_o_oRepair, I_sRepair_cRepair
    {
        [RPC]
        public void Client_TargetBlock(int armIndex, NetworkViewID CNVID, Vector3 LP)
        {
            __Client_TargetBlock(armIndex, CNVID, LP);
        }

        [RPC]
        public void Client_Untarget(int armIndex)
        {
            __Client_Untarget(armIndex);
        }
    }
}
