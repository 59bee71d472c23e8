/*
 * The local player's control for gifting commodities to a nearby vehicle. SetGive and CycleGive
 * change the mode, and Refresh pushes it to the server, either through a directly linked
 * I_cResourceStorage_sResourceStorage or as an int by RPC. Refresh then updates the HUD and posts
 * a message. The last instance to run Awake becomes the static i.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.ResourceStorage
{
    public class cResourceStorage : MonoBehaviour, I_c_cResourceStorage, I_cInput_cResourceStorage
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_ResourceStorage");

        public static cResourceStorage i { get; private set; }

        private void Awake()
        {
            i = this;    
        }

        public void SetGive(PlayerResourceProcurementMode mode)
        {
            // Setting the current mode again does nothing, so no message or network call is
            // repeated.
            if (mode == Mode) return;

            Mode = mode;
            Refresh();
        }

        public void CycleGive()
        {
            // Give switches to Idle; any other mode becomes Give.
            if (Mode == PlayerResourceProcurementMode.Give)
            {
                Mode = PlayerResourceProcurementMode.Idle;
            }
            else
            {
                Mode = PlayerResourceProcurementMode.Give;
            }

            Refresh();
        }

        private void Refresh()
        {
            if (i_cResourceStorage_sResourceStorage != null)
            {
                i_cResourceStorage_sResourceStorage.SetMode(Mode);
            }
            else
            {
                // The mode travels as its int value, and sResourceStorage.Server_SetMode casts it
                // back.
                GetComponent<NetworkView>().RPC("Server_SetMode", RPCMode.Others, (int)Mode);
            }

            // Requires the HUD to have been linked through Set_I_cResourceStorage_HUD.
            i_cResourceStorage_HUD.SetMode(Mode);

            if (Mode == PlayerResourceProcurementMode.Give)
            {
                InfoStore.Add(_locFile.Get("Info_GivingEnabled", "Rambot now gifting commodities to nearby vehicle", true));
            }
            else
            {
                InfoStore.Add(_locFile.Get("INfo_GivingDisabled", "Rambot no longer gifting commodities.", true));
            }
        }

        /// <summary>
        /// Invoking this here only logs an error; sResourceStorage handles the mode on the server.
        /// </summary>
        [RPC]
        void Server_SetMode(int mode)
        {
            AdvLogger.LogError("Should never be called");
        }

        private I_cResourceStorage_sResourceStorage i_cResourceStorage_sResourceStorage = null;
        private I_cResourceStorage_HUD i_cResourceStorage_HUD = null;
        

        private PlayerResourceProcurementMode Mode = PlayerResourceProcurementMode.Idle;



        public void Set_I_cResourceStorage_sResourceStorage(I_cResourceStorage_sResourceStorage instance)
        {
            i_cResourceStorage_sResourceStorage = instance;
        }


        public void Set_I_cResourceStorage_HUD(I_cResourceStorage_HUD instance)
        {
            i_cResourceStorage_HUD = instance;
            // Shows the current mode as soon as the HUD is linked.
            i_cResourceStorage_HUD.SetMode(Mode);
        }
    }
}
