/*
 * The local player's repair controller. Toggle flips repair mode and tells the server, either
 * through a directly linked I_cRepair_sRepair or by RPC, then updates the HUD and posts an
 * on-screen message. Block targeting arrives as RPCs that forward to bRepair. The HUD must be
 * linked through Set_I_cRepair_HUD before Toggle is called.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Repair
{
    class cRepair
        : bRepair, I_cInput_cRepair, I_sRepair_cRepair, I_c_cRepair, I_world_cRepair
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Repair");

        /// <summary>
        /// Invoking this here only logs an error; Toggle sends the RPC of this name with
        /// RPCMode.Server.
        /// </summary>
        [RPC]
        public void Server_ActivateRepairs(bool onOff)
        {
            AdvLogger.LogError("Should never be called");
        }



        /// <summary>
        /// When this is set, Toggle calls the server object directly instead of sending an RPC.
        /// </summary>
        public void unnetworked_Set_I_cRepair_sRepair(I_cRepair_sRepair i_cRepair_sRepair)
        {
            this.i_cRepair_sRepair = i_cRepair_sRepair;
        }

        public void Set_I_cRepair_HUD(I_cRepair_HUD instance)
        {
            i_cRepair_HUD = instance;
        }

        public void SetVisualArms(bool areVisual)
        {
            _visualArms = areVisual;
        }

        public void Toggle()
        {
            repairModeActive = !repairModeActive;

            if (i_cRepair_sRepair != null)
            {
                i_cRepair_sRepair.Server_ActivateRepairs(repairModeActive);
            }
            else
            {
                GetComponent<NetworkView>().RPC("Server_ActivateRepairs", RPCMode.Server, repairModeActive);
            }

            i_cRepair_HUD.SetRepairsOnOff(repairModeActive);

            if (repairModeActive)
            {
                InfoStore.Add(_locFile.Get("Info_Enabled", "Avatar repair tentacles enabled", true));
            }
            else
            {
                InfoStore.Add(_locFile.Get("Info_Disabled", "Avatar repair tentacles disabled", true));
            }
        }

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

        #region private vars

        private I_cRepair_sRepair i_cRepair_sRepair = null;
        private I_cRepair_HUD i_cRepair_HUD = null;

        /// <summary>
        /// Repairs start enabled, so the first Toggle turns them off.
        /// </summary>
        private bool repairModeActive = true;

        private bool _visualArms = false;

        #endregion
    }
}
