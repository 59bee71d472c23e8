/*
 * Resolves a missile's detonation and its contact effects. The constructor scans the blueprint
 * once, keeping the harpoon and every sticky flare. ExplodeNow runs only off clients and only
 * once. It disables the collider and, if the warhead is armed and safety is off, applies contact
 * effects, then the HE blast, then fragments. The server then sends the explode RPC to the other
 * peers, and every peer removes the missile through RPC_CustomMissile_Explode. On contact, a block
 * found by the EMP effect is passed on to the harpoon search, and the resulting block is where the
 * flares attach.
 */
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Effects.Explosions;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles.Components;
using UnityEngine;
using SpecialExplosionEffects = SeltaVel.Ftd.Game.Pools.SpecialExplosionEffects;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
    public class MissileExplosionHandler
    {
        /// <summary>
        /// Search distance passed to GetNearestBlock when the harpoon looks for a block near the
        /// contact point.
        /// </summary>
        private const float HarpoonJumpDistance = 3f;
        
        /// <summary>
        /// Latch that makes ExplodeNow act at most once per handler.
        /// </summary>
        private bool _exploding;

        private readonly Missile _missile;

        private readonly MissileHarpoon _harpoon;

        public readonly List<MissileStickyFlare> Flares = new List<MissileStickyFlare>();


        public MissileExplosionHandler(Missile missile)
        {
            _exploding = false;
            _missile = missile;

            // If a blueprint holds several harpoon components, only the last one is kept.
            foreach (MissileComponent component in _missile.Blueprint.Components)
            {
                switch (component.componentType)
                {
                    case enumMissileComponentType.Harpoon:
                        _harpoon = (MissileHarpoon) component;
                        break;
                    case enumMissileComponentType.StickyFlare:
                        Flares.Add((MissileStickyFlare) component);
                        break;
                }
            }
        }


        public void ExplodeNow()
        {
            // With no construct, contact effects are skipped, and the HE blast and the fragments
            // both start at the nose.
            ExplodeNow(null, _missile.NosePosition, _missile.NosePosition);
        }

        public void ExplodeNow(IAllConstructBlock construct, Vector3 hePoint, Vector3 globalPoint, 
            bool safetyOn = false)
        {
            if (Net.IsClient) return;
            // The latch is set before any effect runs, so a second call made while the effects run
            // returns at once.
            if (_exploding) return;
            _exploding = true;
            _missile.GetComponent<Collider>().enabled = false;

            // For example, with an arm time of 0.5 and 0.3 seconds since launch, no damage is
            // dealt and the missile is only removed.
            if (_missile.TimeSinceLaunch >= _missile.Blueprint.WarheadArmTime && !safetyOn)
            {
                if (construct != null) {
                    ApplyContactEffects(construct, globalPoint);
                }
                
                HeExplosion(construct, hePoint);
                FragExplosion(globalPoint);
            }

            if (Net.IsServer)
            {
                // The server sends the RPC to the other peers and then runs the same removal
                // locally below.
                _missile.OurNetView.RPC("RPC_CustomMissile_Explode", RPCMode.Others);
            }

            RPC_CustomMissile_Explode();
        }
        
        
        public void RPC_CustomMissile_Explode()
        {
            // A missile with no HE volume gets a plain visual explosion of 4 × diameter, so a 0.25
            // diameter gives size 1. With HE load, no visual is made here.
            var empty = _missile.Blueprint.GetLoadVolume(MissileLoad.HE) <= 0;

            if (empty) {
                ExplosionVisualiser.Instance.MakeExplosion(4f * _missile.Diameter, _missile.transform.position, null);
            }
            
            _missile.PreDestroy();
            UnityEngine.Object.Destroy(_missile.gameObject);
        }

        protected void HeExplosion(IAllConstructBlock construct, Vector3 contactPosition)
        {
            // A health-scaled damage of zero ends the method, so no explosion is created.
            var damage = _missile.Blueprint.Warheads.ExplosiveDamage * _missile.GetHealthDependency(HealthDependency.Damage);
            if (damage == 0) return;
            // When a construct is given, the point is local to it and is converted to global.
            // Otherwise it is already global.
            var globalPos = construct != null ? construct.SafeLocalToGlobal(contactPosition) : contactPosition;
            var ed = new ExplosionDamageDescription(_missile.Gunner, damage, _missile.Blueprint.Warheads.ExplosiveRadiusFor(damage), globalPos);
            // The cell is taken from the local contact point, so it only fits when a construct is
            // present.
            if (construct != null && construct.IsMain)
            {
                ed.MainConstruct = construct;
                ed.MainConstructCell = (SeltaVel.Core.Types.Vector3i)contactPosition;
            }
            ExplosionCreator.Explosion(construct, ed);
        }

        protected void FragExplosion(Vector3 contactPosition)
        {
            // Each frag warhead adds the same base damage, scaled by size efficiency. Cone angles
            // and elevation offsets are summed here and averaged later. For example, two warheads
            // with cones of 30 and 50 give a dispersion of 40.
            var fragDamage = MissileConstants.BaseFragDamage * _missile.Blueprint.Size.EfficiencyModifier;
            var count = 0;
            float damage = 0;
            float dispersion = 0;
            float offset = 0;

            foreach (MissileComponent component in _missile.Blueprint.Components)
            {
                if (component.componentType != enumMissileComponentType.FragWarhead) continue;
                count ++;   
                var fragment = (MissileFragWarhead) component;
                damage += fragDamage;
                dispersion += fragment.ConeAngle;
                offset += fragment.ElevOffset;

            }
            
            // Without frag warheads nothing is spawned, and the averages below are never divided
            // by zero.
            if (count == 0) return;
            damage *= _missile.GetHealthDependency(HealthDependency.Damage);
            
            if (damage > 0)
            {
                var length = _missile.Blueprint.Warheads.GetExplosionPosition(MissileLoad.Frag);
                // Keeps the frag load's offset from the nose and places that offset at the contact
                // point.
                Vector3 globalPos = (_missile.LengthToGlobalPosition(length) - _missile.NosePosition + contactPosition);
                
                var fragCount = PayloadDerivedValues.GetFragmentCount(damage);
                // Total damage is split evenly across the fragments.
                var weaponDamage = damage / fragCount;
                // Copied so that changing damage and AP leaves the shared Fragment template
                // untouched.
                var fragConfig = WeaponConfigurations.Fragment.DeepCopy();
                fragConfig.KineticDamage = weaponDamage;
                fragConfig.ArmourPiercing = SharedWeaponConstants.FragAP;

                var fragGen = new FragGenerator(globalPos, _missile.transform.rotation, _missile.Velocity, _missile.Gunner, null);
                fragGen.CreateFrags(fragConfig, (int) (fragCount ), dispersion / count, offset / count);
            }
        }

        protected void ApplyContactEffects(IAllConstructBlock construct, Vector3 contactPoint, Block block = null) {
            var heatDamage = _missile.Blueprint.Warheads.GetHeatFragDamageSum() * _missile.GetHealthDependency(HealthDependency.Damage);
            
            if (heatDamage > 0f) {
                var pen = _missile.Blueprint.Warheads.GetShapedChargePenFactor();
                // HEAT damage is summed over the warheads and split evenly over its own fragment
                // count, using a penetration metric built from the shaped-charge factor.
                var penMetric = PayloadDerivedValues.GetHeatPenMetric(heatDamage, pen); 
                var count = PayloadDerivedValues.GetFragmentCount(heatDamage);
                SpecialExplosionEffects.HighEnergyPenetrator.HighEnergyBlast(contactPoint, _missile.SafeForward, _missile.Gunner, construct, penMetric, count, heatDamage / count);
            }

            var empDamage = _missile.Blueprint.Warheads.EMPDamage * _missile.GetHealthDependency(HealthDependency.Damage);
            
            if (empDamage > 0f) {
                // The block returned by the EMP effect becomes the starting block for the harpoon
                // search and for flare attachment.
                block = SpecialExplosionEffects.ProjectileContactEffectHandler.ApplyEmp(empDamage, construct, contactPoint, _missile.Gunner, block);
            }

            if (_harpoon != null) {
                block = AttachHarpoon(construct, contactPoint, block);
            }

            // Flares attach only when a block was found by the EMP effect or by the harpoon.
            if (block) {
                foreach (MissileStickyFlare flare in Flares) {
                    flare.AttachToBlock(construct, block, contactPoint);
                }
            }
        }

        protected Block AttachHarpoon(IAllConstructBlock construct, Vector3 contactPoint, Block block = null) {
            // Looks for the nearest block within HarpoonJumpDistance, passing the block found so
            // far.
            block = SpecialExplosionEffects.ProjectileContactEffectHandler.GetNearestBlock(HarpoonJumpDistance, construct,
                contactPoint, block);
            if (block) {
                _harpoon.Contact(construct.iMain, block);
            }

            return block;
        }

        public void RunFlares()
        {
            // Runs every flare the blueprint holds, whether or not it has attached to a block.
            foreach (MissileStickyFlare missileStickyFlare in Flares)
            {
                missileStickyFlare.Run();
            }

        }
        
    }
}
