/*
 * Stores where a sub-vehicle spawns relative to the block that owns these settings, and which
 * force is linked to it as a drone. Distance, azimuth and elevation are clamped settings that
 * GetLocalRotation and GetLocalPosition turn into a spawn pose. ForceId holds the linked force as
 * an id, with -1 meaning none, and resolves it to a Force on demand. DroneLatch keeps both sides
 * of the link in step by also updating the force's mothership latch and ForceId.
 * DronePositioningStub is a plain serialisable copy of the settings that converts to and from the
 * full class.
 */
using System;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Creators;
using SeltaVel.Ftd.Constructs.Modules.All.Carrying;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;
using UnityEngine;
using Object = System.Object;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.SubvehicleSpawning
{
    public class DronePositioning : PrototypeSystem
    {
        public static ILocFile _locFile = Loc.GetFile("Subvehicles_DronePositioning");

        public Vector3 LocalPosition { get; set; }

        public Quaternion LocalRotation { get; set; }

        [LocalSliderScraped(0, "###Subvehicles_DronePositioning.Attribute_SpawnDistance", "Spawn distance {0} m", "The distance at which the sub-vehicle will be spawned in", 5f, 200f)]
        public VarFloatClamp SpawnDistance { get; } = new VarFloatClamp(15f, 5f, 200f);

        [LocalSliderScraped(1, "###Subvehicles_DronePositioning.Attribute_SpawnAzimuth", "Spawn azimuth {0}°", "The azimuth angle at which the sub-vehicle will be spawned in (relative to our vehicle)", -180f, 180f, 1f, 0f)]
        public VarFloatClamp SpawnAzimuth { get; } = new VarFloatClamp(0f, -180f, 180);

        [LocalSliderScraped(2, "###Subvehicles_DronePositioning.Attribute_SpawnElevation", "Spawn elevation {0}°", "The elevation angle at which the sub-vehicle will be spawned in (relative to our vehicle)", -90f, 90f, 1f, 0f)]
        public VarFloatClamp SpawnElevation { get; } = new VarFloatClamp(0f, -90f, 90f);

        [LocalVariableScraped(3, "###Subvehicles_DronePositioning.Attribute_ForceId", "Force ID", "")]
        public VarForceId ForceId { get; } = new VarForceId(-1) { ErrorIfNoChangeCallback = false };

        public GenericLatch<ForceMothershipAndDrone> DroneLatch { get; set; }

        [JsonIgnore]
        public Force Force => ForceId.Force;

        [JsonIgnore]
        public ForceMothershipAndDrone LinkedCorrectly = null;

        public DronePositioning(uint uniqueId) : base(uniqueId)
        {
            // On latch, the force's mothership latch is pointed at this object before ForceId
            // takes the force's id. On unlatch, the mothership latch is released before ForceId is
            // reset to -1.
            DroneLatch = new GenericLatch<ForceMothershipAndDrone>(t =>
            {
                AdvLogger.LogInfo($"Latching to {t.OurForce.Name}... about to latch the mothership latch then change the ForceId.Force", LogOptions.None);
                t.MothershipLatch.LatchToThis(this);
                ForceId.Force = t.OurForce;
            },
                t =>
                {
                    AdvLogger.LogInfo($"Unlatching. About to unlatch the mothership latch and wipe the force ID", LogOptions.None);
                    t.MothershipLatch.Unlatch(this);
                    ForceId.WipeForce();
                });
        }

        public DronePositioningStub DeepCopy()
        {
            // The force is stored as an ObjectId of the raw id, so -1 is carried over when no
            // force is linked.
            return new DronePositioningStub()
            {
                SpawnDistance = SpawnDistance,
                SpawnAzimuth = SpawnAzimuth,
                SpawnElevation = SpawnElevation,
                LocalPosition = LocalPosition,
                LocalRotation = LocalRotation,
                ForceId = new ObjectId(ForceId.Us),
            };
        }

        public Vector3 GetLocalPosition()
        {
            // The spawn point is the block position plus SpawnDistance along the forward axis of
            // the spawn rotation, which applies the azimuth and elevation on top of the block rotation.
            return LocalPosition + GetLocalRotation() * Vector3.forward * SpawnDistance;
        }

        public Quaternion GetLocalRotation()
        {
            // Both branches build the rotation with elevation as the x angle, azimuth as the y
            // angle and no roll. Outside the game, QuaternionExtensions.Euler is used in place of
            // Unity's Quaternion.Euler.
            if (Constants.Get.IsInGame)
            {
                return Quaternion.Euler(SpawnElevation, SpawnAzimuth, 0) * LocalRotation;
            }
            return QuaternionExtensions.Euler(SpawnElevation, SpawnAzimuth, 0) * LocalRotation;
        }
    }

    [Serializable]
    public class DronePositioningStub
    {
        public Vector3 LocalPosition { get; set; }

        public Quaternion LocalRotation { get; set; }

        public float SpawnDistance { get; set; } = 15f;

        public float SpawnAzimuth { get; set; } = 0f;

        public float SpawnElevation { get; set; } = 0f;

        public ObjectId ForceId { get; set; }

        public DronePositioningStub DeepCopy()
        {
            return new DronePositioningStub
            {
                SpawnDistance = SpawnDistance,
                SpawnAzimuth = SpawnAzimuth,
                SpawnElevation = SpawnElevation,
                LocalPosition = LocalPosition,
                LocalRotation = LocalRotation,
                ForceId = ForceId,
            };
        }

        public DronePositioning DeepCopyToFull()
        {
            // Builds a fresh object with unique id 0 and its own new DroneLatch. Settings are
            // written through the Us setters of the variables.
            var result = new DronePositioning(0);

            result.SpawnDistance.Us = SpawnDistance;

            result.SpawnAzimuth.Us = SpawnAzimuth;

            result.SpawnElevation.Us = SpawnElevation;

            result.LocalPosition = LocalPosition;

            result.LocalRotation = LocalRotation;

            // A null ForceId leaves the -1 that VarForceId starts with.
            if (ForceId != null)
            {
                result.ForceId.Us = ForceId.Id;
            }

            return result;
        }
    }

    /// <summary>
    /// An int variable holding a force id, where -1 means no force, that caches the Force the id
    /// resolves to.
    /// </summary>
    public class VarForceId : Var<int>
    {
        private bool _forceDirty = true;
        private Force _force = null;

        public VarForceId(int initial) : base(initial)
        {
        }

        public override int Us
        {
            get => base.Us;
            set
            {
                // Only a real change marks the cached force stale, so writing the same id keeps
                // the cache.
                if (value != base.Us)
                {
                    _forceDirty = true;
                    base.Us = value;
                }
            }
        }

        public bool IsMinusOne => Us == -1;

        public Force Force
        {
            get
            {
                // When stale, the id is looked up through ForceManager and the result, which may
                // be null, is cached.
                if (_forceDirty)
                {
                    _force = ForceManager.Instance.GetForceByID(new ObjectId(Us));
                }
                return _force;
            }
            set
            {
                // Assigning null is the same as WipeForce; otherwise the force's numeric id is
                // stored.
                if (value == null)
                    WipeForce();
                else
                    Us = value.Id.Id;
            }
        }

        /// <summary>
        /// False when no force is set; otherwise true only when the given block's force has the
        /// stored id.
        /// </summary>
        public bool IsConstruct(IMainConstructBlock MC) => !IsMinusOne && MC.GetForce().Id.Id == Us;

        public void WipeForce()
        {
            Us = -1;
        }

        public MainConstruct Construct
        {
            // Null when no force resolves; assigning null wipes the id through the Force setter.
            get => Force?.C;
            set => Force = value?.GetForce();
        }
    }
}
