/*
 * Lets one player aim and fire the weapons near their avatar. EnterConrolArea claims weapons with
 * no control script into listOfWeapons. Weapons held by another script wait in
 * listOfWeaponsWeDontControl and are claimed once they are freed. CheckDirection aims the claimed
 * weapons, either along AimingTransform's forward or at PlayerAimPoint through a
 * WeaponToTargetAiming, and reports status to a local client interface when one is set. Fire runs
 * only when not a client: it fires the usable weapons and tells the owning player which projectile
 * left, directly or by RPC. ThrowAwayDistant releases weapons more than 8 units away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Avatar.Control
{
	public class WeaponControlModule : IControllingWeapon
	{
		public WeaponControlModule()
		{
			this._playerDecorator = new PlayerDamageDecoration(this.OnMaterialDestroy, this.OnAmmoUsed, this.OnResourceUsed);
		}

		public Transform AimingTransform { get; set; }

		public ObjectId Team { get; set; }

		public int WeaponSlot { get; set; }

		public IDamageLogger GunnerReward { get; set; }

		public I_sControl_cControl i_sControl_cControl { get; set; }

		public NetworkPlayer NetPlayer { get; set; }

		public NetworkView NetView { get; set; }

		/// <summary>
		/// Owners set this to true in their OnDestroy.
		/// </summary>
		public bool IsNull { get; set; }

		public bool IsControllingRightNow(int weaponSlotMask)
		{
			bool result = false;
			// True only when the client holds weapon control and WeaponData.HasSlot finds this
			// module's slot in the given mask.
			if (this.ClientIsInControlOfWeapons && WeaponData.HasSlot(weaponSlotMask, this.WeaponSlot))
			{
				result = true;
			}
			return result;
		}
		
		public void ExitControlArea(ConstructableWeapon CW)
		{
			if (this.listOfWeapons.Contains(CW))
			{
				if (CW.GetControlScript() != this)
				{
					// A warning is logged, but the weapon is still released and removed.
					AdvLogger.LogWarning("loosing control of something we didn't have control over", LogOptions.StackTrace | LogOptions.LogOnce | LogOptions._AlertDevInGame);
				}
				CW.NullControlScript();
				this.listOfWeapons.Remove(CW);
			}
			if (this.listOfWeaponsWeDontControl.Contains(CW))
			{
				this.listOfWeaponsWeDontControl.Remove(CW);
			}
		}

		public void EnterConrolArea(ConstructableWeapon CW)
		{
			// Only unowned weapons are claimed; one owned by another module is parked in the
			// waiting list until it is freed.
			if (CW.GetControlScript() == null)
			{
				if (!this.listOfWeapons.Contains(CW))
				{
					this.listOfWeapons.Add(CW);
					CW.SetControlScript(this);
					if (this.listOfWeaponsWeDontControl.Contains(CW))
					{
						this.listOfWeaponsWeDontControl.Remove(CW);
					}
				}
				else
				{
					AdvLogger.LogWarning("The control script was null.. but we found it in our control list..", LogOptions.StackTrace | LogOptions.LogOnce | LogOptions._AlertDevInGame);
				}
			}
			else if (CW.GetControlScript() != this && !this.listOfWeaponsWeDontControl.Contains(CW))
			{
				this.listOfWeaponsWeDontControl.Add(CW);
			}
		}

		private void CheckForNewControllableWeapons()
		{
			int uncontrolledCount = this.listOfWeaponsWeDontControl.Count;
			int i = 0;
			for (i = 0; i < uncontrolledCount; i++)
			{
				if (this.listOfWeaponsWeDontControl[i].GetControlScript() == null)
				{
					this.EnterConrolArea(this.listOfWeaponsWeDontControl[i]);
				}
				// The count is re-read because EnterConrolArea removes the claimed weapon from
				// this same list.
				uncontrolledCount = this.listOfWeaponsWeDontControl.Count;
			}
		}

		public List<ConstructableWeapon> listOfWeapons = new List<ConstructableWeapon>();

		public List<ConstructableWeapon> listOfWeaponsWeDontControl = new List<ConstructableWeapon>();

		private List<ConstructableWeapon> GetListOfWeaponsUnderOurControl()
		{
			// Both collections are reused fields, so the returned list is overwritten by the next
			// call and must not be kept.
			this._fccsUsed.Clear();
			this._ourWeapons.Clear();
			foreach (ConstructableWeapon constructableWeapon in this.listOfWeapons)
			{
				// Only alive weapons on this team that are not under independent control count. A
				// fire control computer adds every weapon on its construct. HashSet.Add returns
				// false for a repeat, so two such computers on one construct pull its weapons in
				// only once.
				if (constructableWeapon.IsAlive && !(constructableWeapon.GetTeam() != this.Team) && !constructableWeapon.IsCurrentlyUnderIndependendControl)
				{
					this._ourWeapons.Add(constructableWeapon);
					if (constructableWeapon.WeaponType == enumWeaponType.fireControlComputer && this._fccsUsed.Add(constructableWeapon.MainConstruct))
					{
						foreach (ConstructableWeapon weaponOnConstruct in constructableWeapon.MainConstruct.MainWeaponsRestricted.GetAllWeapons())
						{
							if (!this._ourWeapons.Contains(weaponOnConstruct))
							{
								this._ourWeapons.Add(weaponOnConstruct);
							}
						}
					}
				}
			}
			return this._ourWeapons;
		}

		public bool ClientIsInControlOfWeapons = true;
		/// <summary>
		/// While this is null, weapons aim along AimingTransform's forward direction instead of at
		/// a point.
		/// </summary>
		public PlayerProvidedAimPoint PlayerAimPoint = null;
		private HashSet<IMainConstructBlock> _fccsUsed = new HashSet<IMainConstructBlock>();
		private List<ConstructableWeapon> _ourWeapons = new List<ConstructableWeapon>();
		private WeaponToTargetAiming _aimer = new WeaponToTargetAiming();
		/// <summary>
		/// Holds the single player-defined target handed to the aimer.
		/// </summary>
		private List<ITargetObjectJustEnoughToFireOn> _targetList = new List<ITargetObjectJustEnoughToFireOn>(1);
		private PlayerDamageDecoration _playerDecorator;
		private WeaponStatusReturn _wsr = new WeaponStatusReturn();
		private WeaponStatusReturn _wsrForClients = new WeaponStatusReturn();
		private ManualFiredMunitionReturn FMR = new ManualFiredMunitionReturn();

		public void CheckDirection()
		{
			this.CheckForNewControllableWeapons();
			List<ConstructableWeapon> listOfWeaponsUnderOurControl = this.GetListOfWeaponsUnderOurControl();
			if (this.ClientIsInControlOfWeapons)
			{
				if (this.PlayerAimPoint == null)
				{
					Vector3 euler = this.AimingTransform.forward;
					// In direction mode, each weapon's target is cleared, then the weapon is aimed
					// with the shared status object.
					this._wsr.Setup(enumAimType.direction, euler, Vector3.zero, this.WeaponSlot);
					foreach (ConstructableWeapon item in listOfWeaponsUnderOurControl)
					{
						item.InformOfTarget(null, null, Vector3.zero, 0f, false);
						item.CheckDirection(this._wsr);
					}
					if (this.i_sControl_cControl != null)
					{
						// A local client receives the same status object directly, and the method
						// returns early.
						this.i_sControl_cControl.unnetworked_Client_ReceiveWSR(this._wsr);
						return;
					}
				}
				else
				{
					// The target carries both the aim point's current world position and its
					// velocity, which is zero for unpinned or destroyed points.
					TargetObjectPlayerDefined playerAimTarget = new TargetObjectPlayerDefined(this.PlayerAimPoint.GetGameWorldPosition(), this.PlayerAimPoint.GetVelocity());
					this._targetList.Clear();
					this._targetList.Add(playerAimTarget);
					SimpleSafeCollection<ConstructableWeapon> weaponsToTrack = new SimpleSafeCollection<ConstructableWeapon>(listOfWeaponsUnderOurControl.ToArray());
					this._aimer.Prepare(this._targetList, weaponsToTrack, null);
					this._aimer.WeaponSlot = this.WeaponSlot;
					this._aimer.PlayerDoingTheControlling = true;
					this._aimer.GiveAimOrders(1001, false);
					if (this.i_sControl_cControl != null)
					{
						// For a local client, counts of cannons, missiles and lasers that can and
						// cannot fire are packed. Example: three cannons with one not ready give
						// CanFire 2 and CantFire 1.
						this._wsrForClients.Setup(enumAimType.direction, Vector3.zero, Vector3.zero, this.WeaponSlot);
						this._wsrForClients.Cannon.CanFire = listOfWeaponsUnderOurControl.Count((ConstructableWeapon t) => t.WeaponType == enumWeaponType.cannon && t.canFire);
						this._wsrForClients.Cannon.CantFire = listOfWeaponsUnderOurControl.Count((ConstructableWeapon t) => t.WeaponType == enumWeaponType.cannon && !t.canFire);
						this._wsrForClients.Missile.CanFire = listOfWeaponsUnderOurControl.Count((ConstructableWeapon t) => t.WeaponType == enumWeaponType.missile && t.canFire);
						this._wsrForClients.Missile.CantFire = listOfWeaponsUnderOurControl.Count((ConstructableWeapon t) => t.WeaponType == enumWeaponType.missile && !t.canFire);
						this._wsrForClients.Laser.CanFire = listOfWeaponsUnderOurControl.Count((ConstructableWeapon t) => t.WeaponType == enumWeaponType.laser && t.canFire);
						this._wsrForClients.Laser.CantFire = listOfWeaponsUnderOurControl.Count((ConstructableWeapon t) => t.WeaponType == enumWeaponType.laser && !t.canFire);
						this.i_sControl_cControl.unnetworked_Client_ReceiveWSR(this._wsrForClients);
					}
				}
			}
		}

		private void OnResourceUsed(float used)
		{
		}

		private void OnAmmoUsed(float used)
		{
		}

		private void OnMaterialDestroy(float materialsdestroyed)
		{
		}

		public void Fire()
		{
			// Firing is done only where Net.IsClient is false; clients rely on the projectile
			// reports sent below.
			if (SeltaVel.Core.Net.IsClient)
			{
				return;
			}
			List<ConstructableWeapon> listOfWeaponsUnderOurControl = this.GetListOfWeaponsUnderOurControl();
			if (listOfWeaponsUnderOurControl.Count == 0)
			{
				return;
			}
			// Damage credit goes to the first weapon's construct's GunnerReward, wrapped by the
			// player decorator.
			IDamageLogger gunnerReward = listOfWeaponsUnderOurControl[0].MainConstruct.GunnerReward;
			this.FMR.Setup(this.WeaponSlot, this._playerDecorator.Decorate(gunnerReward));
			foreach (ConstructableWeapon constructableWeapon in listOfWeaponsUnderOurControl)
			{
				constructableWeapon.Fire(this.FMR, true);
			}
			// After every weapon has tried, a recorded error is shown through InfoStore, and a
			// no-ammo error also plays a sound.
			CantFireReason errorCode = this.FMR.GetErrorCode();
			if (errorCode != CantFireReason.NA)
			{
				InfoStore.Add(this.FMR.GetErrorCodeString());
				if (errorCode == CantFireReason.NoAmmo)
				{
					GUISoundManager.GetSingleton().PlayNoAmmoSound();
				}
			}
			if (this.FMR.ProjectileFired != null)
			{
				// A local client interface gets the projectile object directly. Otherwise the RPC
				// form depends on the type: a missile is sent by its network view ID, pooled kinds
				// by index plus pool number 0, 1 or 2.
				if (this.i_sControl_cControl != null)
				{
					this.i_sControl_cControl.unnetworked_Client_ThisProjectileFired(this.FMR.ProjectileFired);
					return;
				}
				IProjectileFollow projectileFired = this.FMR.ProjectileFired;
				Missile missile;
				PooledProjectile pooledProjectile;
				PooledCramProjectile pooledCramProjectile;
				AdvPooledProjectile advPooledProjectile;
				if ((missile = (projectileFired as Missile)) != null)
				{
					this.NetView.RPC("Client_ThisProjectileFired", this.NetPlayer, new object[]
					{
						missile.OurNetView.viewID
					});
					return;
				}
				if ((pooledProjectile = (projectileFired as PooledProjectile)) != null)
				{
					this.NetView.RPC("Client_ThisProjectileFiredByPoolIndex", this.NetPlayer, new object[]
					{
						pooledProjectile.IndexInPool,
						0
					});
					return;
				}
				if ((pooledCramProjectile = (projectileFired as PooledCramProjectile)) != null)
				{
					this.NetView.RPC("Client_ThisProjectileFiredByPoolIndex", this.NetPlayer, new object[]
					{
						pooledCramProjectile.IndexInPool,
						1
					});
					return;
				}
				if ((advPooledProjectile = (projectileFired as AdvPooledProjectile)) != null)
				{
					this.NetView.RPC("Client_ThisProjectileFiredByPoolIndex", this.NetPlayer, new object[]
					{
						advPooledProjectile.IndexInPool,
						2
					});
				}
			}
		}

		public void ThrowAwayDistant(Vector3 myPosition)
		{
			int i = 0;
			int count = this.listOfWeapons.Count;
			for (i = 0; i < count; i++)
			{
				ConstructableWeapon constructableWeapon = this.listOfWeapons[i];
				if (constructableWeapon == null || constructableWeapon.IsDeleted || Vector3.Distance(constructableWeapon.GameWorldPosition, myPosition) > 8f)
				{
					// Stepping i and count back is needed because ExitControlArea removes the
					// weapon from this list. Example: in [A,B,C] with B far away, i returns to 0
					// after B is dropped, so the next pass reads C at index 1.
					i--;
					count--;
					this.ExitControlArea(constructableWeapon);
				}
			}
			// The same walk-back pruning is applied to the weapons owned by others.
			count = this.listOfWeaponsWeDontControl.Count;
			i = 0;
			for (i = 0; i < count; i++)
			{
				ConstructableWeapon uncontrolledWeapon = this.listOfWeaponsWeDontControl[i];
				if (uncontrolledWeapon == null || uncontrolledWeapon.IsDeleted || Vector3.Distance(uncontrolledWeapon.GameWorldPosition, myPosition) > 8f)
				{
					i--;
					count--;
					this.ExitControlArea(uncontrolledWeapon);
				}
			}
		}

		public void RemoveControl(ConstructableWeapon toRemove)
		{
			// Unlike ExitControlArea, this does not clear the weapon's control script.
			if (this.listOfWeapons.Contains(toRemove))
			{
				this.listOfWeapons.Remove(toRemove);
			}
			if (this.listOfWeaponsWeDontControl.Contains(toRemove))
			{
				this.listOfWeaponsWeDontControl.Remove(toRemove);
				AdvLogger.LogWarning("Shouldn't be called...", LogOptions.StackTrace | LogOptions.LogOnce | LogOptions._AlertDevInGame);
			}
		}
	}
}
