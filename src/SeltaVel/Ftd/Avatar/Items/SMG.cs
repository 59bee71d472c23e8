/*
 * Automatic SMG item. While the left button is held, it fires a pooled projectile from the barrel
 * end at most every 0.1 s. Each shot is followed by a kick through the interface's Shake, a muzzle
 * flash and the fire sound. StartingWithItem must run first, to find the barrel end under the SMG
 * child and build the flash and audio source. A counter that every shot refreshes and FixedUpdate
 * counts down keeps the sound alive, stopping it once shots cease.
 */
namespace SeltaVel.Ftd.Avatar.Items
{
    using System;
    using SeltaVel.Core;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Logger;
    using SeltaVel.Core.Pooling;
    using SeltaVel.Effects.Creators;
    using SeltaVel.Effects.Creators.SimpleFlashes;
    using SeltaVel.Effects.SoundSystem;
    using SeltaVel.Ftd.Game.Pools;
    using SeltaVel.Modding;
    using SeltaVel.Modding.Containers;
    using SeltaVel.Modding.Types;
    using UnityEngine;

    public class SMG : CharacterItem
    {
        public override string PrimaryFunctionDescription
        {
            get
            {
                return SMG._locFile.Get("String_PrimaryFunction", "Fire SMG", true);
            }
        }
        public override void StartingWithItem()
        {
            this.barrelEnd = base.transform.Find("SMG").Find("barrel end");
            MuzzleFlasher muzzleFlasher = new MuzzleFlashMaker(this.barrelEnd)
            {
                Type = MuzzleFlashType.Half,
                NumberOfInstances = 7,
                Size = new Vector3(0.05f, 0.05f, 0.05f),
                FlashTime = 0.02f
            }.CreateMuzzleFlash();
            this.muzzleFlash = muzzleFlasher;
            this.AS = new AudioSourceMaker(base.transform)
            {
                MinDistance = 10f
            }.MakeAudioSource();
            bool found;
            AudioClipDefinition componentByName = Configured.i.AudioClips.Find("SMG fire", out found);
            if (found)
            {
                // Without a configured "SMG fire" clip, the audio source is left with no clip
                // assigned.
                this.AS.clip = componentByName.AudioClip;
            }
        }
        public override void LeftClickContinuous()
        {
            // A 0.1 s gap allows up to 10 shots a second. lastFired starts at 0, so the first shot
            // needs Time.time above 0.1.
            if (Time.time - this.lastFired > this.reloadTime)
            {
                WeaponConfig smg = WeaponConfigurations.Smg;
                Vector3 localPosition = this.barrelEnd.position;
                Vector3 velocityVector = smg.GetVelocityVector(this.direction, this.velocity, 1f);
                PooledProjectile pooledProjectile;
                if (Net.IsServer)
                {
                    pooledProjectile = Pooler.GetPool<ProjectilePool>().ActivateHereMP(localPosition, velocityVector, smg.KineticDamage, smg.ArmourPiercing, 1f, 1f, Vector3.one, 10f, SimpleProjectileType.Smg);
                }
                else
                {
                    pooledProjectile = Pooler.GetPool<ProjectilePool>().ActivateHere(localPosition, velocityVector, smg.KineticDamage, smg.ArmourPiercing, 1f, 1f, Vector3.one, 10f, SimpleProjectileType.Smg, 0, true);
                }
                this.lastFired = Time.time;
                pooledProjectile.SetGunner(this.gunner);
                pooledProjectile.Run();
                this.ShowEffect(enumItemEffects.maintainContinuedUse);
                this.playerInterface.EffectsForClients(enumItemEffects.maintainContinuedUse);
            }
        }
        public override void ShowEffect(enumItemEffects effect)
        {
            if (effect == enumItemEffects.maintainContinuedUse)
            {
                // The rotation multiplies into the arm placement's local rotation, and the
                // holder's LateUpdate slerps it back toward its aim target.
                this.playerInterface.Shake(BoresightErrors.AdjustForAccuracyAngle(3f));
                this.muzzleFlash.Fire();
                this.PlayAudioSource();
            }
        }
        public override void LeftClick()
        {
            // A first press goes through the same rate-limited path, so combined with continuous
            // fire it cannot exceed one shot per 0.1 s.
            this.LeftClickContinuous();
        }
        public void PlayAudioSource()
        {
            // Refreshes the countdown FixedUpdate reads, so the sound continues while shots arrive
            // within 10 fixed steps of each other.
            this.playing = 10;
            if (!this.AS.isPlaying)
            {
                this.AS.Play();
            }
            // Rewinding after 1.3 s keeps only the opening 1.3 s of the clip looping during
            // sustained fire.
            if (this.AS.time > 1.3f)
            {
                this.AS.time = 0f;
            }
        }
        public void FixedUpdate()
        {
            // The sound stops only when the counter is exactly 0. After a shot sets 10, the checks
            // see 10 down to 1, and the eleventh FixedUpdate without a shot stops it. From then on
            // the counter runs negative and never reaches 0 again until another shot. Starting at
            // -1 means no stop happens before the first shot.
            if (this.playing == 0)
            {
                this.AS.Stop();
            }
            this.playing--;
        }
        public override void RightClick()
        {
        }
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Avatar_Items_SMG");
        private float lastFired;
        private float reloadTime = 0.1f;
        private Transform barrelEnd;
        public MuzzleFlasher muzzleFlash;
        private int playing = -1;
    }
}
