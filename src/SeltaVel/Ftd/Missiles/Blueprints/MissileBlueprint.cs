/*
 * Describes a missile design as an ordered list of components scaled by one MissileSize, and
 * derives its stats on every read rather than storing them: length, cost, fuel, thrust, lifetime,
 * health and detection ranges. The first two components decide whether the design counts as a
 * missile, torpedo or bomb, and that choice selects the thruster or propeller, gravity use and
 * lifetime. The constructor builds the movement, warhead and detection helpers around this
 * blueprint. Copy and CopyFrom rebuild each component from its type and then copy its parameter
 * values by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Ftd.Missiles.Ui;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
    public class MissileBlueprint
    {
        public List<MissileComponent> Components { get; }

        public MissileMovementInfo MovementInfo { get; }

        public MissileWarheads Warheads { get; }

        public MissileDetection Detection { get; }

        /// <summary>
        /// Length grows linearly with the component count, so 4 components of ComponentLength 0.5
        /// give 2.
        /// </summary>
        public float Length => this.Size.ComponentLength * (float)this.Components.Count;

        public float Volume => this.Size.ComponentVolume * (float)this.Components.Count;

        /// <summary>
        /// Reload time scales with the square root of length: length 4 doubles the base time, and
        /// length 1 leaves it unchanged.
        /// </summary>
        public float ReloadTime => MissileConstants.BaseReloadTime * Mathf.Pow(this.Length, 0.5f);

        public float AmmoCost
        {
            get
            {
                float val = 0f;
                for (int i = 0; i < this.Components.Count; i++)
                {
                    MissileComponent missileComponent = this.Components[i];
                    // The solid part of a component is priced by its own modifier, and the free
                    // part counts at 1; for example, modifier 2 with free fraction 0.25 gives
                    // 2*0.75+0.25 = 1.75.
                    val += missileComponent.AmmoCostModifier * (1f - missileComponent.VolumeFractionFree) + missileComponent.VolumeFractionFree;
                }
                return MissileConstants.BaseAmmoCost * this.Size.VolumeModifier * val;
            }
        }

        public float MaterialCost => this.AmmoCost / GameConstants.MaterialToAmmoRatio;

        public float AmmoPerSec => this.AmmoCost / this.ReloadTime;

        public float MaterialPerSec => this.AmmoPerSec / GameConstants.MaterialToAmmoRatio;

        /// <summary>
        /// Lifetime is 20 times scale, doubled for torpedoes and bombs, plus one base lifetime per
        /// lifetime-extending component; for example, a scale-1 missile with two such components
        /// gets 20*1*1*3 = 60.
        /// </summary>
        public float LifeTime => 20f * this.Size.Scale * ((!this.IsTorpedo && !this.IsBomb) ? 1 : 2) * (1f + 1f * (float)this.GetComponentCount(enumMissileComponentType.MakesLifetimeLonger));

        /// <summary>
        /// Summed component mass is scaled sublinearly by size, using Scale to the power 0.65.
        /// </summary>
        public float Mass => this.Components.Sum((MissileComponent I) => I.Mass) * Mathf.Pow(this.Size.Scale, 0.65f);

        /// <summary>
        /// Cable length from drums and from harpoons is added together.
        /// </summary>
        public float CableLength => this.Components.Sum((MissileComponent I) => (!(I is MissileCableDrum missileCableDrum)) ? 0f : missileCableDrum.CableLength) + this.Components.Sum((MissileComponent I) => (!(I is MissileHarpoon missileHarpoon)) ? 0f : missileHarpoon.CableLength);

        public float CableStrength => this.Size.AreaModifier * MissileConstants.BaseHarpoonStrength;

        /// <summary>
        /// Internal volume is the sum of the free fractions, measured in whole-component units.
        /// </summary>
        public float InternalVolume => this.Components.Sum((MissileComponent I) => I.VolumeFractionFree);

        /// <summary>
        /// Fuel volume comes from GetLoadVolume, so it counts fuel modules plus the free volume
        /// when LoadType is Fuel.
        /// </summary>
        public float Fuel => MissileConstants.BaseFuel * this.GetLoadVolume(MissileLoad.Fuel) * this.Size.EfficiencyModifier;

        /// <summary>
        /// The int cast truncates the burn rate; 7.5 becomes 7. Non-missiles burn 0, which makes
        /// ThrustTime 0.
        /// </summary>
        public float FuelPerSec => this.IsMissile ? ((float)(int)(this.Thruster.Thrust * this.Thruster.FuelPerThrust)) : 0f;

        public float FuelPerSecWater => this.IsTorpedo ? ((float)(int)(this.Propeller.Thrust * this.Propeller.FuelPerThrust)) : 0f;

        /// <summary>
        /// Designs without a front thruster get a thrust figure derived from mass and size instead.
        /// </summary>
        public float Thrust => this.IsMissile ? this.Thruster.Thrust : (this.Mass * 10f * this.Size.VolumeModifier);

        public float ThrustWater => this.IsTorpedo ? this.Propeller.Thrust : 0f;

        /// <summary>
        /// The zero check keeps a design with no burn rate at 0 thrust time instead of dividing by
        /// zero.
        /// </summary>
        public float ThrustTime => (this.FuelPerSec == 0f) ? 0f : (this.Fuel / this.FuelPerSec);

        public float ThrustTimeWater => (this.FuelPerSecWater == 0f) ? 0f : (this.Fuel / this.FuelPerSecWater);

        /// <summary>
        /// Only a propulsion component in the first slot gives a launch speed; anything else, or an
        /// empty list, gives 0.
        /// </summary>
        public float LaunchSpeed => ((this.Components.Count != 0 && this.Components[0] is MissilePropulsion missilePropulsion) ? missilePropulsion.LaunchSpeed : 0f);

        public float WarheadArmTime { get; set; } = 1f;


        public float GuidanceDelay { get; set; } = 0.1f;


        public float PreLockThrust { get; set; } = 1f;


        public MissileLoad LoadType { get; set; } = MissileLoad.Fuel;


        /// <summary>
        /// Turning thruster percentages are summed and clamped to one whole tank; for example, two
        /// thrusters at 60 give 1.2, clamped to 1, so all fuel is available for turning.
        /// </summary>
        public float TurnFuel => this.Fuel * Mathf.Clamp01(this.Components.Sum((MissileComponent I) => (!(I is MissileTurningThruster missileTurningThruster)) ? 0f : missileTurningThruster.MaxFuelPercentage) * 0.01f);

        public float TurnFuelPerSec => this.Components.Sum((MissileComponent I) => (!(I is MissileTurningThruster missileTurningThruster)) ? 0f : missileTurningThruster.FuelPerSec);

        public int FinCount => this.GetComponentCount(enumMissileComponentType.Fin_Tail_Missile);

        public int SonarBuoyCount => this.GetComponentCount(enumMissileComponentType.Buoy_Sonar);

        public int RadarBuoyCount => this.GetComponentCount(enumMissileComponentType.Buoy_Radar);

        public bool IsHarpoon => this.GetComponentCount(enumMissileComponentType.HarpoonHead) > 0;

        public float GPPUsed => this.Components.Sum((MissileComponent I) => (!(I is MissileWirelessGuidanceComponent missileWirelessGuidanceComponent)) ? 0f : missileWirelessGuidanceComponent.GPPUsed);

        /// <summary>
        /// An empty list is not a missile, and IsBomb then treats it as a bomb.
        /// </summary>
        public bool IsMissile => this.Components.Count != 0 && (this.Components[0].componentType == enumMissileComponentType.PropulsionModule || this.Components[0].componentType == enumMissileComponentType.MagneticClamp);

        /// <summary>
        /// A torpedo has a screw in the first slot, or a T screw in the second slot behind another
        /// module. IsMissile can be true at the same time.
        /// </summary>
        public bool IsTorpedo => (this.Components.Count != 0 && this.Components[0].componentType == enumMissileComponentType.Screw_Torpedo) || (this.Components.Count > 1 && this.Components[1].componentType == enumMissileComponentType.T_Screw_Torpedo);

        /// <summary>
        /// Any design that is neither missile nor torpedo is a bomb, including an empty one.
        /// </summary>
        public bool IsBomb => !this.IsMissile && !this.IsTorpedo;

        public bool UseGravity => !this.IsMissile;

        public bool AimWithGravity => this.IsBomb;

        public bool AimWithPlatformVelocity => this.IsBomb;

        /// <summary>
        /// Find returns the first match, and the as cast yields null when there is no match or the
        /// type differs.
        /// </summary>
        public MissileRemoteGuidance RemoteGuidance => this.Components.Find((MissileComponent I) => I.componentType == enumMissileComponentType.WirelessGuidance) as MissileRemoteGuidance;

        public MissileLuaReceiver LuaReceiver => this.Components.Find((MissileComponent I) => I.componentType == enumMissileComponentType.LuaReceiver) as MissileLuaReceiver;

        public MissileDesignatorReceiver LaserReceiver => this.Components.Find((MissileComponent I) => I.componentType == enumMissileComponentType.LaserGuidance) as MissileDesignatorReceiver;

        /// <summary>
        /// Thruster is null unless IsMissile is true, which is why FuelPerSec and Thrust check
        /// IsMissile before using it.
        /// </summary>
        public MissilePropulsion Thruster => (!this.IsMissile) ? null : (this.Components[0] as MissilePropulsion);

        /// <summary>
        /// The propeller sits in the second slot when the design is also a missile, otherwise in
        /// the first.
        /// </summary>
        public MissilePropulsion Propeller => (!this.IsTorpedo) ? null : ((this.IsMissile ? this.Components[1] : this.Components[0]) as MissilePropulsion);

        public MissileMirvEjector MirvEjector => this.Components.Find((MissileComponent I) => I.componentType == enumMissileComponentType.MirvEjector) as MissileMirvEjector;

        public bool IsForMirvLaunch
        {
            get
            {
                for (int i = 0; i < this.Components.Count; i++)
                {
                    MissileComponent missileComponent = this.Components[i];
                    if (missileComponent.componentType == enumMissileComponentType.MirvEjector)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsAMirvLauncher
        {
            get
            {
                for (int i = 0; i < this.Components.Count; i++)
                {
                    MissileComponent missileComponent = this.Components[i];
                    if (missileComponent.componentType == enumMissileComponentType.MirvLauncherModule)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public const string DefaultName = "Unnamed";

        public string Name { get; set; } = "Unnamed";


        public MissileSize Size { get; }

        /// <summary>
        /// Components is created before the helpers that receive this blueprint. Size cannot change
        /// after construction.
        /// </summary>
        public MissileBlueprint(MissileSize missileSize)
        {
            this.Size = missileSize;
            this.Components = new List<MissileComponent>();
            this.MovementInfo = new MissileMovementInfo(this);
            this.Warheads = new MissileWarheads(this);
            this.Detection = new MissileDetection(this);
        }

        public MissileBlueprint Copy()
        {
            // The copy keeps the same Size, so the rebuilt components are scaled the same way.
            MissileBlueprint missileBlueprint = new MissileBlueprint(this.Size);
            missileBlueprint.CopyFrom(this);
            return missileBlueprint;
        }

        public void CopyFrom(MissileBlueprint source)
        {
            // An empty target is filled; a target with the same component count has its components
            // replaced in place. Any other count throws before any field is touched.
            bool startsEmpty = this.Components.Count == 0;
            if (!startsEmpty && this.Components.Count != source.Components.Count)
            {
                throw new Exception("MissileBlueprint component count mismatch");
            }
            this.Name = source.Name;
            this.WarheadArmTime = source.WarheadArmTime;
            this.GuidanceDelay = source.GuidanceDelay;
            this.PreLockThrust = source.PreLockThrust;
            this.LoadType = source.LoadType;
            for (int i = 0; i < source.Components.Count; i++)
            {
                // Each component is rebuilt from its type and this blueprint's size with a fresh
                // parameter bag. Its values are then copied by index, which assumes both parameter
                // lists line up.
                MissileComponent newMissileComponent = R_Missiles.GetNewMissileComponent(source.Components[i].componentType, this.Size, new UIParameterBag(0u));
                for (int j = 0; j < source.Components[i].parameters.Count; j++)
                {
                    newMissileComponent.SetParameterValue(j, source.Components[i].parameters[j].Value);
                }
                // Smoke colour is carried over through its sync control rather than the indexed
                // parameter copy.
                newMissileComponent.parameters.SmokeColor.ControlSyncType(source.Components[i].parameters.SmokeColor.Us, ChangeResponseType.LocalChangeRemote);
                if (startsEmpty)
                {
                    this.Components.Add(newMissileComponent);
                }
                else
                {
                    // Assigning by index keeps the existing list instance while swapping its
                    // contents.
                    this.Components[i] = newMissileComponent;
                }
            }
        }

        public int GetComponentCount(enumMissileComponentType type)
        {
            int matchCount = 0;
            int count = this.Components.Count;
            for (int i = 0; i < count; i++)
            {
                if (this.Components[i].componentType == type)
                {
                    matchCount++;
                }
            }
            return matchCount;
        }

        public float GetLoadVolume(MissileLoad load)
        {
            // Each module with a matching load counts as one whole unit of volume.
            float moduleVolume = this.Components.Count((MissileComponent I) => I.LoadType == load);
            // Free volume goes only to the blueprint's selected LoadType. For example, 2 fuel
            // modules plus internal volume 1.5 give 3.5 for Fuel, but only the module count for
            // any other load.
            float freeVolume = (load == this.LoadType) ? this.InternalVolume : 0f;
            return moduleVolume + freeVolume;
        }

        public float GetComponentHealth(int index)
        {
            MissileComponent missileComponent = this.Components[index];
            // The solid part uses the component's modifier and the free part uses the load's; for
            // example, free 0.25 with modifiers 1.2 and 0.8 gives 0.9+0.2 = 1.1 before size and
            // base scaling.
            float solidPartHealth = (1f - missileComponent.VolumeFractionFree) * missileComponent.HealthModifier;
            float freePartHealth = missileComponent.VolumeFractionFree * this.LoadType.HealthModifier;
            return (solidPartHealth + freePartHealth) * this.Size.HealthModifier * MissileConstants.BaseHealth;
        }

        public float GetHealth()
        {
            // A blueprint with no components has total health 0.
            float totalHealth = 0f;
            for (int i = 0; i < this.Components.Count; i++)
            {
                totalHealth += this.GetComponentHealth(i);
            }
            return totalHealth;
        }

        public float PassiveDetectionRange(bool underWater = false)
        {
            // Under water the propeller thrust is used, and in air the thruster or mass-based
            // thrust.
            return this.PassiveDetectionRange(underWater ? this.ThrustWater : this.Thrust);
        }

        public float PassiveDetectionRange(float thrust)
        {
            // Range grows with thrust to the power 0.4; thrust 32 gives 4 times the base range,
            // and zero thrust gives 0.
            return Mathf.Pow(thrust, 0.4f) * MissileConstants.BaseThrustDetectionRange;
        }

        public float ActiveDetectionRange()
        {
            // The active range depends only on diameter and length, with a fixed third factor of
            // 1.
            return ProjectileCalcs.DetectableRangeCalculation(this.Size.Diameter, this.Length, 1f);
        }
    }
}
