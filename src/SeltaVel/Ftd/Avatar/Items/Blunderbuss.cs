/*
 * A hand-held shotgun. A left click fires only if more than two seconds have passed since the last
 * shot. Each shot launches ten pooled projectiles from the barrel end, using the multiplayer
 * activation on the server and the local one elsewhere. It then shows the effect locally and asks
 * the player interface to send the same effect to clients. ShowEffect plays a configured sound and
 * runs a coroutine that fires the muzzle flash three times. StartingWithItem must run before
 * firing, since it finds the barrel end and creates the flasher.
 */
using System;
using System.Collections;
using UnityEngine;
using SeltaVel.Core;
using SeltaVel.Core.Pooling;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.SimpleFlashes;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Modding;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Modding.Types;

namespace SeltaVel.Ftd.Avatar.Items
{
	public class Blunderbuss : CharacterItem
	{
		public static ILocFile _locFile;

		private float reloadTime = 2f;

		/// <summary>
		/// Starts at zero, so clicks within the first two seconds of game time are ignored.
		/// </summary>
		private float lastFired;

		private Transform barrelEnd;

		private MuzzleFlasher muzzleFlasher;

		public override string PrimaryFunctionDescription
		{
			get
			{
				return Blunderbuss._locFile.Get("String_PrimaryFunction", "Fire blunderbuss", true);
			}
		}

		static Blunderbuss()
		{
			Blunderbuss._locFile = Loc.GetFile("Avatar_Items_Blunderbuss");
		}

		public override void StartingWithItem()
		{
			this.barrelEnd = base.transform.Find("barrel end");
			this.muzzleFlasher = base.transform.GetComponentInChildren<MuzzleFlasher>();
			// Builds a flash at the barrel end with seven smoke-and-flame instances lasting 0.15
			// seconds each, and keeps it as the flasher.
			this.muzzleFlasher = new MuzzleFlashMaker(this.barrelEnd)
			{
				Type = MuzzleFlashType.OneSmokeAndOneFlame,
				NumberOfInstances = 7,
				Size = new Vector3(0.07f, 0.07f, 0.1f),
				FlashTime = 0.15f
			}.CreateMuzzleFlash();
		}

		public override void LeftClick()
		{
			// The gap must exceed reloadTime: a shot at 10.0 ignores a click at 12.0 but accepts
			// one at 12.1.
			if (Time.time - this.lastFired <= this.reloadTime)
			{
				return;
			}
			this.lastFired = Time.time;
			for (int i = 0; i < 10; i++)
			{
				Vector3 position = this.barrelEnd.position;
				// Each pellet takes its velocity from the weapon configuration's
				// GetVelocityVector, using the item's direction and velocity.
				Vector3 velocityVector = WeaponConfigurations.Blunderbuss.GetVelocityVector(this.direction, this.velocity, 1f);
				PooledProjectile pooledProjectile;
				if (Net.IsServer)
				{
					pooledProjectile = Pooler.GetPool<ProjectilePool>().ActivateHereMP(position, velocityVector, WeaponConfigurations.Blunderbuss.KineticDamage, WeaponConfigurations.Blunderbuss.ArmourPiercing, 1f, 1f, Vector3.one, 10f, SimpleProjectileType.Smg);
				}
				else
				{
					pooledProjectile = Pooler.GetPool<ProjectilePool>().ActivateHere(position, velocityVector, WeaponConfigurations.Blunderbuss.KineticDamage, WeaponConfigurations.Blunderbuss.ArmourPiercing, 1f, 1f, Vector3.one, 10f, SimpleProjectileType.Smg, 0, true);
				}
				// The gunner is set before Run starts each projectile.
				pooledProjectile.SetGunner(this.gunner);
				pooledProjectile.Run();
			}
			this.ShowEffect(enumItemEffects.singleUse);
			this.playerInterface.EffectsForClients(enumItemEffects.singleUse);
		}

		public override void ShowEffect(enumItemEffects effect)
		{
			if (effect == enumItemEffects.singleUse)
			{
				bool clipFound;
				// The sound is skipped when no clip named "shotgun fire" is configured; the
				// flashes still run.
				AudioClipDefinition audioClipDefinition = Configured.i.AudioClips.Find("shotgun fire", out clipFound);
				if (clipFound)
				{
					SoundRequest soundRequest = new SoundRequest(audioClipDefinition, base.transform.position)
					{
						MinDistance = 40f
					};
					Pooler.GetPool<AdvSoundManager>().PlaySound(soundRequest);
				}
				base.StartCoroutine(this.Blasts());
			}
		}

		/// <summary>
		/// Each yield waits one frame, so the three flashes land on frames 0, 3 and 6.
		/// </summary>
		public IEnumerator Blasts()
		{
			this.muzzleFlasher.Fire();
			yield return null;
			yield return null;
			yield return null;
			this.muzzleFlasher.Fire();
			yield return null;
			yield return null;
			yield return null;
			this.muzzleFlasher.Fire();
			yield break;
		}
	}
}
