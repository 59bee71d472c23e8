/*
 * Holds one force's saved record within a fleet: which faction and fleet own it, its place and yaw
 * in the fleet, its spawn rules, and the design facts (name, ZENLELIX, size, type, cost) copied
 * from whatever it is sourced from. ExpectedSource records that source. ChangeDesignId,
 * AssignBlueprint and RemoveAllDesignLinkages move the record between sources, refreshing the
 * copied facts when a source is found. After loading, PostLoadInitiate must run to stamp the owner
 * ids, settle an Unknown source and, for deserialized data, relink the design. At runtime
 * SetForceSpawned ties the record to a live Force, which SpawnedForceFn and SpawnedForce read
 * back.
 */
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Core.Maths;
using UnityEngine;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using SeltaVel.Core.ConstructSpecialInfo;
using SeltaVel.Blocks.SubvehicleSpawning;

namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces
{
    /// <summary>
    /// A note about control limitations - the control limitation is a flag system.
    /// And of course you can do value &AdminLock == 0 to test if they are in a certain state.
    /// There is an extension method so you can also call value.HasAFlagNoGarbage(flagToCheck)
    /// </summary>
    public static class ControlLimitationsExtensions
    {
        /// <summary>
        /// True when any bit of flags is also set in value, not only when all of them are. For
        /// example, with value holding flags A and B and flags holding B and C, the result is true.
        /// Passing zero as flags always gives false.
        /// </summary>
        public static bool HasAFlagNoGarbage(this ControlLimitations value, ControlLimitations flags)
        {
            return (value & flags) != 0;
        }
    }

    /// <summary>
    /// Information about a faction a forces specification in the faction
    /// </summary>
    [Serializable]
    public class WorldStateForce
    {
        /// <summary>
        /// The problems the map editor reports for this force, with their fixes.
        /// </summary>
        public ErrorReturnHolder Check() => WorldStateForceChecker.Check(this);

        /// <summary>
        /// Shared by every force; it supplies the localised tooltip texts used in GetToolTip.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Factions_Fleets_WorldStateForce");

        /// <summary>
        /// Starts as Unknown, which PostLoadInitiate resolves; the linking methods overwrite it
        /// whenever the force is relinked.
        /// </summary>
        public ForceSource ExpectedSource { get; set; } = ForceSource.Unknown;

        /// <summary>
        /// The id of the owning faction
        /// </summary>
        public ObjectId FactionId { get; set; }

        /// <summary>
        /// Not saved, because the live Force exists only at runtime.
        /// </summary>
        [JsonIgnore]
        public Force SpawnedForce
        {
            // A Force that has been marked Deleted reads as null, so callers see a destroyed force
            // the same as no force. The setter stores the value as given.
            get => _spawnedForce == null || _spawnedForce.Deleted ? null : _spawnedForce;
            set => _spawnedForce = value;
        }

        /// <summary>
        /// Only yaw is stored for each pair; RotationInFleet and IdealRotationInFleet are built
        /// from it with zero pitch and roll.
        /// </summary>
        public Vector3 PositionInFleet { get; set; }
        public Vector3 IdealPositionInFleet { get; set; }
        public float YawRotationInFleet { get; set; }
        public float IdealYawRotationInFleet { get; set; }
        public ControlLimitations ControlLimitation { get; set; } = ControlLimitations.None;

        [JsonIgnore]
        public Quaternion RotationInFleet => QuaternionExtensions.Euler(0, YawRotationInFleet, 0);

        [JsonIgnore]
        public Quaternion IdealRotationInFleet =>  QuaternionExtensions.Euler(0, IdealYawRotationInFleet, 0);

        /// <summary>
        /// If the state is prescribed the id to the design of the force
        /// </summary>
        public FactionObjectId DesignId { get; set; } = FactionObjectId.NoLinkage;

        public ConstructableSpecialInfo ZENLELIX { get; set; } = new ConstructableSpecialInfo();

        /// <summary>
        /// The value (-1, -1, -1) stands until ChangeDesignId or AssignBlueprint copies real bounds
        /// in.
        /// </summary>
        public Vector3i MaximumDimensions { get; set; } = new Vector3i(-1, -1, -1);

        public Vector3i MinimumDimensions { get; set; } = new Vector3i(-1, -1, -1);

        public enumConstructableTypes ConstructableType { get; set; } = enumConstructableTypes.unknown;

        public enumForceState State { get; set; }

        public ResourcePacket ResourceCost { get; set; } = new ResourcePacket();

        public ObjectId Id { get; set; } = ObjectId.NoLinkage;

        public FactionObjectId FleetId { get; set; } = FactionObjectId.NoLinkage;

        public bool IsFlagship { get; set; }

        public bool Spawned { get; set; }

        public int BattleSpawnOrder { get; set; } = 0;

        public enumForceSpawnSpecialInstructions SpawnSpecialInstructions { get; set; } = enumForceSpawnSpecialInstructions.Default;

        // Override for ai
        public WorldStateForceAiModeOverride AiModeOverride { get; set; } = WorldStateForceAiModeOverride.None;

        public enumForceMandate Mandate { get; set; } = enumForceMandate.prescribed;

        public enumForceReplacementOptions ReplacementOptions { get; set; } = enumForceReplacementOptions.User_AllFactions;

        public string Name { get; set; } = "";

        public string Description { get; set; } = "";

        /// <summary>
        /// Any value above -1 makes PostLoadInitiate pick ForceSource.UnloadedFile for a loaded
        /// save whose source is still Unknown.
        /// </summary>
        public int ExternalFileSourceBlueprintSaveIndex { get; set; } = -1;

        // Specifies a tag to identify a force - up to you to use that tag
        public string Tag { get; set; } = "";

        // Code
        [NonSerialized]
        [JsonIgnore]
        public Blueprint BlueprintAssigned = null;

        public List<DronePositioningStub> DronePorts { get; set; } = new List<DronePositioningStub>();

        [NonSerialized]
        [JsonIgnore]
        private Force _spawnedForce = null;

        /// <summary>
        /// Gets the design number used by the transfer system
        /// </summary>
        [JsonIgnore]
        public int TransferSystemBlueprintIdentifier { get; set; } = -1;

        public int AliveBlocksForRepairingDesign { get; set; } = -1;

        /// <summary>
        /// Starts at (-2, -2) and is not saved, so every load begins with this value.
        /// </summary>
        [JsonIgnore]
        public FactionObjectId CodedRequest = new FactionObjectId(-2, -2);

        [JsonIgnore]
        public  bool CodedRequestMade = false;

        public float MinimumRPFractionalCost = 0;

        /// <summary>
        /// The object initialiser runs after this constructor, so a ZENLELIX assigned through the
        /// initialiser replaces the instance updated here; DeepCopy updates its replacement again
        /// for that reason.
        /// </summary>
        public WorldStateForce()
        {
            // Brings the new ZENLELIX up to date, including copies made through the object initialiser.
            ZENLELIX.UpdateToLatestVersion();
        }

        /// <summary>
        /// The order matters: owner ids and ZENLELIX are settled first, then spawn state is reset,
        /// then the source is inferred, and only then can a faction design be relinked.
        /// </summary>
        public void PostLoadInitiate(FactionSpecifications factions, FactionSpecificationFaction myFaction, ObjectId factionId, FactionObjectId fleetId, PostLoadInitiateType loadedState)
        {
            FactionId = factionId;
            FleetId = fleetId;

            ZENLELIX.UpdateLength();
            ZENLELIX.UpdateToLatestVersion();

            // Only a loaded save keeps Spawned and SpawnedForce; every other load type returns the
            // force to unspawned.
            if (loadedState != PostLoadInitiateType.LoadedSave)
            {
                Spawned = false;
                SpawnedForce = null;
            }

            // An Unknown source is inferred from the load type. For a loaded save with
            // ExternalFileSourceBlueprintSaveIndex 3 it becomes UnloadedFile, and with -1 it
            // becomes FactionDesign. Deserialized data always becomes FactionDesign, and any other
            // load type leaves it Unknown.
            if (ExpectedSource == ForceSource.Unknown)
            {
                if (loadedState == PostLoadInitiateType.LoadedSave)
                {
                    if (ExternalFileSourceBlueprintSaveIndex > -1)
                    {
                        ExpectedSource = ForceSource.UnloadedFile;
                    }
                    else
                    {
                        ExpectedSource = ForceSource.FactionDesign;
                    }
                }
                else if (loadedState == PostLoadInitiateType.DeserializedData)
                {
                    ExpectedSource = ForceSource.FactionDesign;
                }
            }

            // Only deserialized data relinks to the faction design, which refreshes its name, ZENLELIX,
            // size and cost.
            if (loadedState == PostLoadInitiateType.DeserializedData)
            {
                if (ExpectedSource == ForceSource.FactionDesign)
                {
                    // Passing the current DesignId refreshes the copied facts from the design; if
                    // that design no longer exists, the link is cleared to NoLinkage.
                    ChangeDesignId(factions, DesignId);
                }
            }
        }

        /// <summary>
        /// Any assigned blueprint is dropped first, so a force never keeps both a blueprint and a
        /// design link. A null or invalid id only clears DesignId and leaves ExpectedSource and the
        /// copied facts unchanged.
        /// </summary>
        public void ChangeDesignId(FactionSpecifications factions, FactionObjectId newId)
        {
            BlueprintAssigned = null;

            if (newId != null && newId.AppearsValid)
            {
                ExpectedSource = ForceSource.FactionDesign;
                DesignId = newId;

                FactionSpecificationFaction faction = factions.GetFaction(newId.FactionId);
                // A missing faction yields a null design here, and that falls through to clearing
                // the link below. ExpectedSource has already become FactionDesign by then and
                // stays so.
                WorldSpecificationFactionDesign design = faction?.Designs.GetDesign(newId.ObjectId);

                if (design != null)
                {
                    Name = design.Name;
                    // The existing ZENLELIX is amended in place rather than replaced, so only the
                    // parts CopyOverNonStateStuff handles come from the design.
                    ZenlelixAmmender.CopyOverNonStateStuff(ZENLELIX, design.ZENLELIX);
                    MinimumDimensions = design.MinimumDimensions;
                    MaximumDimensions = design.MaximumDimensions;
                    ConstructableType = design.ConstructableType;
                    // The force receives a new packet built from the design's cost instead of the
                    // design's own instance.
                    ResourceCost = new ResourcePacket(design.ResourceCost);

                    // The stored id is replaced by the design's own Id object rather than the id
                    // passed in.
                    DesignId = design.Id;
                }
                else
                {
                    DesignId = FactionObjectId.NoLinkage;
                }
            }
            else
            {
                DesignId = FactionObjectId.NoLinkage;
            }
        }

        /// <summary>
        /// newBlueprint must not be null, because its fields are read directly. The design link is
        /// cut, and name, ZENLELIX, bounds, type and cost are all taken from the blueprint. The
        /// cost is computed with ValueQueryType.SubsAndDrones.
        /// </summary>
        public void AssignBlueprint(Blueprint newBlueprint)
        {
            DesignId = FactionObjectId.NoLinkage;
            ExpectedSource = ForceSource.PristineBlueprint;
            BlueprintAssigned = newBlueprint;
            Name = BlueprintAssigned.blueprintName;
            ZENLELIX = new ConstructableSpecialInfo(BlueprintAssigned.ZENLELIX.ZENLELIX);
            MinimumDimensions = (Vector3i)BlueprintAssigned.MinCords;
            MaximumDimensions = (Vector3i)BlueprintAssigned.MaxCords;
            ConstructableType = BlueprintAssigned.GetConstructableType();
            ResourceCost = BlueprintAssigned.CalculateResourceCost(ValueQueryType.SubsAndDrones);
        }

        /// <summary>
        /// Use when selecting an option where a design is not known
        /// </summary>
        public void RemoveAllDesignLinkages()
        {
            ExpectedSource = ForceSource.NotUsed;
            DesignId = FactionObjectId.NoLinkage;
            BlueprintAssigned = null;
            ResourceCost = new ResourcePacket();
            MaximumDimensions = Vector3i.one;
            MinimumDimensions = -Vector3i.one;
            // The fresh ZENLELIX is brought to the latest version, matching what the constructor
            // does for a new force.
            ZENLELIX = new ConstructableSpecialInfo();
            ZENLELIX.UpdateToLatestVersion();
            Name = "Not used";
            ResourceCost = new ResourcePacket(0);
        }

        /// <summary>
        /// Spawned and SpawnedForce are not carried over, so the copy starts unspawned. ZENLELIX,
        /// the cost and each drone port are rebuilt as new objects for the copy.
        /// </summary>
        public WorldStateForce DeepCopy()
        {
            WorldStateForce newForce = new WorldStateForce
            {
                Id = Id,
                FactionId = FactionId,
                Name = Name,

                DesignId = DesignId.DeepCopy(),

                PositionInFleet = PositionInFleet,
                IdealPositionInFleet = IdealPositionInFleet,
                YawRotationInFleet = YawRotationInFleet,
                IdealYawRotationInFleet = IdealYawRotationInFleet,

                State = State,
                IsFlagship = IsFlagship,

                ZENLELIX = new ConstructableSpecialInfo(ZENLELIX.ZENLELIX),
                MaximumDimensions = MaximumDimensions,
                MinimumDimensions = MinimumDimensions,
                ConstructableType = ConstructableType,
                Mandate = Mandate,
                Description = Description,
                ResourceCost = new ResourcePacket(ResourceCost),
                FleetId = FleetId,

                MinimumRPFractionalCost = MinimumRPFractionalCost,
                TransferSystemBlueprintIdentifier = TransferSystemBlueprintIdentifier,
                BattleSpawnOrder = BattleSpawnOrder,
                SpawnSpecialInstructions = SpawnSpecialInstructions,
                AiModeOverride = AiModeOverride,
                ExpectedSource = ExpectedSource,
                AliveBlocksForRepairingDesign = AliveBlocksForRepairingDesign,
                ExternalFileSourceBlueprintSaveIndex = ExternalFileSourceBlueprintSaveIndex,
                BlueprintAssigned = BlueprintAssigned,

                ControlLimitation = ControlLimitation,
                Tag = Tag
            };

            // The initialiser assigned ZENLELIX after the constructor ran, so this replacement
            // instance is brought to the latest version here.
            newForce.ZENLELIX.UpdateToLatestVersion();

            foreach (DronePositioningStub port in DronePorts)
            {
                newForce.DronePorts.Add(port.DeepCopy());
            }

            return newForce;
        }

        /// <summary>
        /// Three outcomes: if the force was never spawned, notSpawned is returned. If it was
        /// spawned but SpawnedForce reads null (cleared, or its Force is Deleted), dead is
        /// returned. Otherwise fn is applied to the live Force.
        /// </summary>
        public T SpawnedForceFn<T>(Func<Force, T> fn, T notSpawned, T dead)
        {
            if (Spawned)
            {
                if (SpawnedForce != null)
                {
                    return fn(SpawnedForce);
                }
                else
                {
                    return dead;
                }
            }
            else
            {
                return notSpawned;
            }
        }

        public ToolTip GetToolTip()
        {
            // The faction comes from the global specifications and the fleet from the running
            // instance. Each lookup is checked in that order, and the first one missing produces
            // an error tip.
            FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(FactionId);
            InstanceFaction instanceFaction = InstanceSpecification.i.Factions.GetFaction(FactionId);
            WorldStateFleet fleet = instanceFaction?.Fleets.GetFleet(FleetId);

            if (faction == null)
            {
                return new ToolTip(_locFile.Get("Tip_FactionCouldNotBeRetrieved", "Faction could not be retrieved. This is an error."));
            }
            else if (instanceFaction == null)
            {
                return new ToolTip(_locFile.Get("Tip_InstanceFactionCouldNotBeRetrieved", "Instance faction could not be retrieved. This is an error."));
            }
            else if (fleet == null)
            {
                return new ToolTip(_locFile.Get("Tip_FleetCouldNotBeRetrieved", "Fleet could not be retrieved. This is an error"));
            }
            else
            {
                // For a force named Scout in fleet Alpha, this gives "Scout ((faction name in its
                // colour) Alpha)".
                string fleetbuilder = string.Format("{0} (({1}) {2})", Name, faction.NameWithColorTags(), fleet.Name);

                return new ToolTip(fleetbuilder);
            }
        }

        /// <summary>
        /// Both fields are set together. If f is null, or its Force is later deleted,
        /// SpawnedForceFn returns its dead value.
        /// </summary>
        public void SetForceSpawned(Force f)
        {
            Spawned = true;
            SpawnedForce = f;
        }
    }
}
