/*
 * Single-shot pistol item. A left click fires one pooled projectile from the barrel end, at most
 * once every 0.2 s. It then plays a muzzle flash and firing sound locally and hands the same
 * effect to the player interface for other machines. StartingWithItem must run first, since it
 * locates the barrel end and builds the flash that LeftClick and ShowEffect both use.
 */
namespace SeltaVel.Ftd.Avatar.Items
{
    using System;
    using SeltaVel.Core;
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

    public class Pistol002 : CharacterItem
    {
        public override string PrimaryFunctionDescription
        {
            get
            {
                return Pistol002._locFile.Get("String_PrimaryFunction", "Fire pistol", true);
            }
        }
        public override void StartingWithItem()
        {
            this.barrelEnd = base.transform.Find("barrel end");
            base.transform.localScale = new Vector3(4f, 4f, 4f);
            MuzzleFlasher muzzleFlasher = new MuzzleFlashMaker(this.barrelEnd)
            {
                Type = MuzzleFlashType.Material,
                NumberOfInstances = 5,
                Size = new Vector3(0.05f, 0.05f, 0.1f) * 0.25f,
                FlashTime = 0.15f
            }.CreateMuzzleFlash();
            this.muzzleFlash = muzzleFlasher;
        }
        public override void LeftClick()
        {
            // Fire-rate gate. After a shot at 1.00 s, more than 0.2 s must pass, so a click at
            // 1.15 s is ignored and one at 1.25 s fires.
            if (Time.time - this.lastFired > this.reloadTime)
            {
                this.lastFired = Time.time;
                WeaponConfig pistol = WeaponConfigurations.Pistol;
                Vector3 localPosition = this.barrelEnd.position;
                // Launch velocity comes from the pistol's weapon config applied to this item's
                // direction and velocity fields.
                Vector3 velocityVector = pistol.GetVelocityVector(this.direction, this.velocity, 1f);
                PooledProjectile pooledProjectile;
                // The server uses the multiplayer activation; any other machine uses the local
                // overload with its extra arguments.
                if (Net.IsServer)
                {
                    pooledProjectile = Pooler.GetPool<ProjectilePool>().ActivateHereMP(localPosition, velocityVector, pistol.KineticDamage, pistol.ArmourPiercing, 1f, 1f, Vector3.one, 10f, SimpleProjectileType.Smg);
                }
                else
                {
                    pooledProjectile = Pooler.GetPool<ProjectilePool>().ActivateHere(localPosition, velocityVector, pistol.KineticDamage, pistol.ArmourPiercing, 1f, 1f, Vector3.one, 10f, SimpleProjectileType.Smg, 0, true);
                }
                pooledProjectile.SetGunner(this.gunner);
                pooledProjectile.Run();
                this.ShowEffect(enumItemEffects.singleUse);
                // ShowEffect covers the firing machine. EffectsForClients passes the same effect
                // through the interface so other machines can show it too.
                this.playerInterface.EffectsForClients(enumItemEffects.singleUse);
            }
        }
        public override void ShowEffect(enumItemEffects effect)
        {
            if (effect == enumItemEffects.singleUse)
            {
                this.muzzleFlash.Fire();
                bool found;
                AudioClipDefinition componentByName = Configured.i.AudioClips.Find("pistol fire", out found);
                // The sound plays only when a clip named "pistol fire" is configured; the flash
                // fires either way.
                if (found)
                {
                    SoundRequest soundRequest = new SoundRequest(componentByName, base.transform.position)
                    {
                        MinDistance = 20f
                    };
                    Pooler.GetPool<AdvSoundManager>().PlaySound(soundRequest);
                }
            }
        }
        public override void RightClick()
        {
        }
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Avatar_Items_Pistol");
        private float lastFired;
        private float reloadTime = 0.2f;
        private Transform barrelEnd;
        private MuzzleFlasher muzzleFlash;
    }
}
