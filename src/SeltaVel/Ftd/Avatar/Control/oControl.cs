/*
 * Drives weapon aiming for an avatar through its own WeaponControlModule. Trigger entry and
 * distance pruning act only when Net.IsClient is true. Set_I_cControl_cMovement must run first: it
 * supplies the camera transform used as the aim direction and attaches an InteractComputedModule
 * to a new GameObject for the root transform. RPC-marked methods set the weapon slot, the control
 * flag and the aim point, and CheckDirection aims only while that flag is on. Controllers entering
 * range are ignored.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Common.Controls;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Modding;
using UnityEngine;
using Object = UnityEngine.Object;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Avatar.Control
{
    public class oControl : MonoBehaviour, I_o_oControl, IscControl
    {
        private I_All_ConstructableSelector i_All_ConstructableSelector = null;
        private WeaponControlModule Weapons = new WeaponControlModule();
        private I_cControl_cMovement i_cControl_cMovement = null;
        /// <summary>
        /// Only this flag gates CheckDirection here; Weapons.ClientIsInControlOfWeapons keeps its
        /// own value.
        /// </summary>
        private bool ClientIsInControlOfWeapons = true;

        public void Set_I_cControl_cMovement(I_cControl_cMovement i_cControl_cMovement)
        {
            this.i_cControl_cMovement = i_cControl_cMovement;
            this.Weapons.AimingTransform = i_cControl_cMovement.GetCamTransform();
            // Each call creates a new GameObject carrying an InteractComputedModule.
            new GameObject().AddComponent<InteractComputedModule>().Setup(this, i_cControl_cMovement.GetRootTransform());
        }

        public void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance)
        {
            this.i_All_ConstructableSelector = instance;
        }

        [RPC]
        public void Server_SetWeaponSlot(int slot)
        {
            this.Weapons.WeaponSlot = slot;
        }

        [RPC]
        public void Server_SetControlOfWeaponsStatus(bool b)
        {
            this.ClientIsInControlOfWeapons = b;
        }

        public void CheckDirection()
        {
            if (this.ClientIsInControlOfWeapons)
            {
                this.Weapons.CheckDirection();
            }
        }

        public void SetTeam(ObjectId team)
        {
            this.Weapons.Team = team;
        }

        public MainConstruct GetConstructable()
        {
            return this.i_All_ConstructableSelector.Get_CloseC_in();
        }

        public void OnTrigEnter(ConstructableWeapon CW)
        {
            if (SeltaVel.Core.Net.IsClient)
            {
                // Unity's bool conversion rejects both null and destroyed weapons.
                if (CW)
                {
                    this.Weapons.EnterConrolArea(CW);
                }
            }
        }

        public void OnTrigEnter(ConstructableController CC) { }

        public void RemoveDistant()
        {
            if (SeltaVel.Core.Net.IsClient)
                this.Weapons.ThrowAwayDistant(this.transform.position);
        }

        [RPC]
        public void Server_GiveAimPoint(NetworkViewID CNVID, Vector3 LP)
        {
            AllConstruct _target = NetworkViewConverter.NVID2C(CNVID);
            // The aim point is pinned to the resolved construct at local position LP.
            this.Weapons.PlayerAimPoint = new PlayerProvidedAimPoint(_target, LP);
        }

        [RPC]
        public void Server_GiveAimPointPoint(Vector3 GP)
        {
            // A zero vector means clear, so weapons go back to aiming along the camera direction.
            if (GP == Vector3.zero)
            {
                this.Weapons.PlayerAimPoint = null;
            }
            else
            {
                this.Weapons.PlayerAimPoint = new PlayerProvidedAimPoint(GP);
            }
        }

        public void OnDestroy()
        {
            // Marks the weapon module as gone once this component is destroyed.
            this.Weapons.IsNull = true;
        }
    }
}
