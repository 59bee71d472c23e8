/*
 * Server-side avatar component that combines a WeaponControlModule and a
 * ConstructableControlModule. It receives RPCs for firing, weapon slot, controller takeover and
 * aim points, and several of these forward to an unnetworked_ counterpart that takes already
 * resolved objects. Controller changes flow back out through ControllerSwapped: to the local
 * I_sControl_cControl when one is set, otherwise as RPCs to the owning network player.
 * Set_I_All_Movement wires the transforms and the swap callback and must run before any swap.
 * SetNetworkPlayer supplies the player and the NetworkView used for those RPCs.
 */
using System;
using UnityEngine;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Modding;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Avatar.Control
{
	internal class sControl : MonoBehaviour, I_cControl_sControl, I_s_sControl, I_csSync_sControl, IscControl
	{
		private I_sControl_cControl i_sControl_cControl;

		private I_All_ConstructableSelector i_All_ConstructableSelector;

		private I_All_Movement i_All_Movement;

		private NetworkPlayer networkPlayer;

		public WeaponControlModule Weapons = new WeaponControlModule();

		private ConstructableControlModule Control = new ConstructableControlModule();

		[RPC]
		public void Server_SetControlOfWeaponsStatus(bool b)
		{
			this.Weapons.ClientIsInControlOfWeapons = b;
		}

		public void unnetworked_Server_SetControlOfWeaponsStatus(bool b)
		{
			this.Weapons.ClientIsInControlOfWeapons = b;
		}

		[RPC]
		public void Server_Fire()
		{
			this.Weapons.Fire();
		}

		[RPC]
		public void Server_SetWeaponSlot(int weaponSlot)
		{
			this.Weapons.WeaponSlot = weaponSlot;
		}

		[RPC]
		public void Server_TryToTakeOverThisController(NetworkViewID NVID, Vector3 LP)
		{
			// The view ID and local position are resolved to a specific controller block.
			ConstructableController _target = NetworkViewConverter.NVIDandLP2B<ConstructableController>(NVID, LP);
			if (_target)
			{
				// A takeover happens only when the avatar root is known and the controller is
				// under 8 units away; a farther request is silently dropped. An unresolved view
				// logs an error instead.
				if (this.Control.myTransform != null && Vector3.Distance(_target.GameWorldPosition, this.Control.myTransform.position) < 8f)
				{
					this.unnetworked_Server_TryToTakeOverThisController(_target);
				}
				return;
			}
			AdvLogger.LogError("The network view is not for a constructable controller", LogOptions.StackTrace | LogOptions.LogOnce | LogOptions._AlertDevInGame);
		}

		public void unnetworked_Server_TryToTakeOverThisController(ConstructableController CC)
		{
			this.Control.TryToTakeOverThisController(CC);
		}

		[RPC]
		public void Server_GiveAimPoint(NetworkViewID CNVID, Vector3 LP)
		{
			AllConstruct _target = NetworkViewConverter.NVID2C(CNVID);
			this.unnetworked_Server_GiveAimPoint(_target, LP);
		}

		public void unnetworked_Server_GiveAimPoint(IAllConstructBlock construct, Vector3 LP)
		{
			this.Weapons.PlayerAimPoint = new PlayerProvidedAimPoint(construct, LP);
		}

		[RPC]
		public void Server_GiveAimPointPoint(Vector3 GP)
		{
			this.unnetworked_Server_GiveAimPointPoint(GP);
		}

		public void unnetworked_Server_GiveAimPointPoint(Vector3 GP)
		{
			// A zero vector clears the aim point rather than aiming at the world origin.
			if (GP == Vector3.zero)
			{
				this.Weapons.PlayerAimPoint = null;
			}
			else
			{
				this.Weapons.PlayerAimPoint = new PlayerProvidedAimPoint(GP);
			}
		}

		public MainConstruct GetConstructable()
		{
			return this.i_All_ConstructableSelector.Get_CloseC_in();
		}

		public void SetKeyPresses(int[] keyPresses)
		{
			this.Control.SetKeyPresses(keyPresses);
		}

		public void ControlControllers()
		{
			// The automatic pick runs first (it is skipped for 2 seconds after a takeover), then
			// the current keys go to whichever controller is active.
			this.Control.SelectControllerFromAvailableList();
			this.Control.ControlControllers();
		}

		public void CheckDirection()
		{
			if (this.Weapons.ClientIsInControlOfWeapons)
			{
				this.Weapons.CheckDirection();
			}
		}

		public void OnTrigEnter(ConstructableWeapon CW)
		{
			if (CW)
			{
				this.Weapons.EnterConrolArea(CW);
			}
		}

		public void OnTrigEnter(ConstructableController CC)
		{
			if (CC)
			{
				this.Control.EnterControlArea(CC);
			}
		}

		public void RemoveDistant()
		{
			// Weapons are pruned by distance from this component's transform; controllers are
			// pruned by distance from the movement root.
			this.Weapons.ThrowAwayDistant(base.transform.position);
			this.Control.ThrowAwayDistant();
		}

		public void ControllerSwapped()
		{
			// A local interface receives the controller object directly, even when it is null.
			if (this.i_sControl_cControl != null)
			{
				this.i_sControl_cControl.unnetworked_Client_SetController(this.Control.ActiveController);
				return;
			}
			if (this.Control.ActiveController != null)
			{
		        // A remote player gets the network view ID of the controller's construct or
		        // subconstruct plus the block's local position, so it can find the same block. No
		        // controller is reported by a separate RPC.
		        base.GetComponent<NetworkView>().RPC("Client_SetController", this.networkPlayer, new object[]
		        {
		            this.Control.ActiveController.GetConstructableOrSubConstructable().NetworkView.viewID,
		            (Vector3) this.Control.ActiveController.LocalPosition
		        });
		        return;
		    }
		    base.GetComponent<NetworkView>().RPC("Client_SetControllerNull", this.networkPlayer, Array.Empty<object>());
		}

		[RPC]
		public void Client_SetController(NetworkViewID CNVID, Vector3 LP)
		{
			// These Client_ receivers only log an error when invoked on this component.
			AdvLogger.LogError("Should never be called", LogOptions.Popup | LogOptions.LogOnce | LogOptions._AlertDevInGame);
		}

		[RPC]
		public void Client_SetControllerNull()
		{
			AdvLogger.LogError("Should never be called", LogOptions.Popup | LogOptions.LogOnce | LogOptions._AlertDevInGame);
		}

		[RPC]
		public void Client_ThisProjectileFired(NetworkViewID NVID)
		{
			AdvLogger.LogError("Should never be called", LogOptions.Popup | LogOptions.LogOnce | LogOptions._AlertDevInGame);
		}

		[RPC]
		public void Client_ReceiveWSR(byte[] info)
		{
			AdvLogger.LogError("Should never be called", LogOptions.Popup | LogOptions.LogOnce | LogOptions._AlertDevInGame);
		}

		[RPC]
		public void Client_ThisProjectileFiredByPoolIndex(int poolIndex, int pool)
		{
			AdvLogger.LogError("Should never be called", LogOptions.Popup | LogOptions.LogOnce | LogOptions._AlertDevInGame);
		}

		public void unnetworked_Set_I_sControl_cControl(I_sControl_cControl i_sControl_cControl)
		{
			this.i_sControl_cControl = i_sControl_cControl;
			// Giving Weapons the same interface makes its CheckDirection and Fire report status
			// and projectiles locally instead of by RPC.
			this.Weapons.i_sControl_cControl = i_sControl_cControl;
		}

		public void Set_I_All_Movement(I_All_Movement i_All_Movement)
		{
			this.i_All_Movement = i_All_Movement;
			this.Weapons.AimingTransform = i_All_Movement.GetCamTransform();
			this.Control.myTransform = i_All_Movement.GetRootTransform();
			// ControllerSwapped becomes the module's callback, and any swap before this point
			// would find no action to invoke.
			this.Control.ControlChangedAction = new Action(this.ControllerSwapped);
			new GameObject().AddComponent<InteractComputedModule>().Setup(this, i_All_Movement.GetRootTransform());
		}

		public void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance)
		{
			this.i_All_ConstructableSelector = instance;
		}

		public void SetNetworkPlayer(NetworkPlayer networkPlayer)
		{
			this.networkPlayer = networkPlayer;
			this.Weapons.NetPlayer = networkPlayer;
			// The projectile RPCs in WeaponControlModule go through this GameObject's NetworkView
			// to this player.
			this.Weapons.NetView = base.GetComponent<NetworkView>();
		}

		public void SetGunnerReward(IDamageLogger gunnerReward)
		{
			this.Weapons.GunnerReward = gunnerReward;
		}

		public void SetTeam(ObjectId team)
		{
			this.Weapons.Team = team;
			// Both modules get the same team.
			this.Control.Team = team;
		}

		public void OnDestroy()
		{
			// Only the weapon module is flagged here; the controller module reports null through
			// its own transform check.
			this.Weapons.IsNull = true;
		}
	}
}
