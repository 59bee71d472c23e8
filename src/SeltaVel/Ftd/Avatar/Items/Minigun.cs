/*
 * Runs a held-fire minigun: holding the trigger spins it up for one second, after which calls fire
 * a pooled projectile at most once per reloadTime, with shake, flash and looping audio.
 * FixedUpdate ends the burst once no fire intention has been seen for 0.25 s, resetting the
 * spin-up and stopping the sound. Remote players see the effect through EffectsForClients and
 * ShowEffect.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.SimpleFlashes;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Items
{
	public class Minigun : CharacterItem
	{
		public static ILocFile _locFile = Localisation.Loc.GetFile("Avatar_Items_Minigun");


		public override string PrimaryFunctionDescription
		{
			get
			{
				return _locFile.Get("String_PrimaryFunction", "Fire minigun", true);
			}
		}

		public override void StartingWithItem()
		{
			base.StartingWithItem();
			this.barrelEnd = base.transform.Find("barrel end");
			this.muzzleFlash = new MuzzleFlashMaker(this.barrelEnd)
			{
				Type = MuzzleFlashType.TwoByOne,
				NumberOfInstances = 4,
				Size = new Vector3(0.075f, 0.075f, 0.15f),
				FlashTime = 0.02f
			}.CreateMuzzleFlash();
			AS = new AudioSourceMaker(transform)
			{
				MinDistance = 10f
			}.MakeAudioSource();
			bool found;
			AudioClipDefinition audioClipDefinition = Configured.i.AudioClips.Find("minigun fire", out found);
			if (found)
			{
				AS.clip = audioClipDefinition.AudioClip;
			}
		}

		public override void LeftClickContinuous()
		{
			this._lastFireIntention.Now();
			// The held timer is stamped only at the start of a burst, so its Since value measures
			// how long fire has been held.
			if (!this._timeFireHeld.HasBeenSet())
			{
				this._timeFireHeld.Now();
			}
			// With reloadTime 0.01, a shot needs 1 s of holding and 0.01 s since the last shot, so
			// the rate is also capped by how often this method is called.
			if (_timeFireHeld.Since > 1f && _reloadCounter.Since > reloadTime)
			{
				_reloadCounter.Now();
				WeaponConfig minigun = WeaponConfigurations.Minigun;
				PooledProjectile pooledProjectile;
				Vector3 position = barrelEnd.position;
				Vector3 velocityVector = minigun.GetVelocityVector(direction, velocity, 1f);
				
				// The server uses the multiplayer activation; every other case uses the local one.
				if (Net.IsServer)
				{
					pooledProjectile = Pooler.GetPool<ProjectilePool>().ActivateHereMP(position, velocityVector, minigun.KineticDamage, minigun.ArmourPiercing, 1f, 1f, Vector3.one, 10f, SimpleProjectileType.Smg);
				}
				else
				{
					pooledProjectile = Pooler.GetPool<ProjectilePool>().ActivateHere(position, velocityVector, minigun.KineticDamage, minigun.ArmourPiercing, 1f, 1f, Vector3.one, 10f, SimpleProjectileType.Smg, 0, true);
				}
				pooledProjectile.SetGunner(gunner);
				pooledProjectile.Run();
				playerInterface.Shake(BoresightErrors.AdjustForAccuracyAngle(3f));
				muzzleFlash.Fire();
				PlayAudioSource();
				// Asks clients to play the continued-use effect, which runs ShowEffect on their
				// side.
				playerInterface.EffectsForClients(enumItemEffects.maintainContinuedUse);

				
			}
			// Audio also plays during spin-up, before any shot is fired.
			PlayAudioSource();
		}

		public override void ShowEffect(enumItemEffects effect)
		{
			if (effect == enumItemEffects.maintainContinuedUse)
			{
				// Remote copies shake with a 4 degree input rather than the local 3.
				playerInterface.Shake(BoresightErrors.AdjustForAccuracyAngle(4f));
				muzzleFlash.Fire();
				PlayAudioSource();
			}
		}

		public override void LeftClick()
		{
			LeftClickContinuous();
		}

		public void PlayAudioSource()
		{
			// Skips the call while already playing, so per-frame calls do not restart the clip.
			if (AS != null && !AS.isPlaying)
			{
				AS.Play();
			}
		}

		public void FixedUpdate()
		{
			// A 0.25 s gap without LeftClickContinuous ends the burst, so the next burst must spin
			// up again.
			if (this._lastFireIntention.Since > 0.25f)
			{
				this._timeFireHeld.Unset();
				if (AS != null)
				{
					AS.Stop();
				}
			}
		}
		
		private Transform barrelEnd;

		private MuzzleFlasher muzzleFlash;
		
		private float reloadTime = 0.01f;
		
		private GameTime _lastFireIntention = new GameTime();
	
		private GameTime _timeFireHeld = new GameTime();
	
		private GameTime _reloadCounter = new GameTime();
	}
}
