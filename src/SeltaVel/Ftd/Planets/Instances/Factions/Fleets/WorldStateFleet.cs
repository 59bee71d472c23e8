/*
 * Describes one fleet of a faction in a running instance: its id, position, rotation, spawn time,
 * optional HQ info, spawn constraints, a possible link to a special fleet, and its lists of forces
 * and orders. AddForce stamps the fleet and faction ids onto each force it adds. After loading,
 * PostLoadInitiate pushes the faction id into the fleet id and down to every force, clears spawn
 * state except for loaded saves, and re-resolves the special fleet link. At runtime
 * SetFleetSpawned attaches the live Fleet. GetMaxAltitude and the tooltip read the faction designs
 * and specifications.
 */
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Factions.SpecialFleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using System.Linq;
using UnityEngine;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Planets.Instances.SpawnPositionConstraints;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets
{
    [Serializable]
    public class WorldStateFleet
    {
        /// <summary>
        /// The problems the map editor reports for this fleet, with their fixes.
        /// </summary>
        public ErrorReturnHolder Check() => WorldStateFleetChecker.Check(this);

        public static ILocFile _locFile = Loc.GetFile("Factions_Fleets_WorldStateFleet");

        public FactionObjectId Id { get; set; }

        [JsonIgnore]
        public bool IsSpecial => SpecialFleetId != null && SpecialFleetId.AppearsValid;

        public FactionObjectId SpecialFleetId { get; set; }

        public enumNameSource eNameSource { get; set; }

        public WorldStateFactionHqFleet HqFleetInfo { get; set; }
        [JsonIgnore]
        public bool IsHq
        {
            get => HqFleetInfo != null;
            // Setting true keeps any existing HQ info or creates a new one; setting false discards
            // it, so IsHq and HqFleetInfo never disagree.
            set => HqFleetInfo = value ? HqFleetInfo ?? new WorldStateFactionHqFleet() : null;
        }

        public string Name { get; set; } = "";

        public Vector3d Position { get; set; }

        public Quaternion Rotation { get; set; }

        public float SpawnTime { get; set; }

        public List<WorldStateForce> Forces { get; set; } = new List<WorldStateForce>();

        [JsonIgnore]
        public int ForceCount => Forces.Count;

        public List<WorldStateFleetOrder> Orders { get; set; } = new List<WorldStateFleetOrder>();

        [JsonIgnore]
        public int OrderCount => Orders.Count;

        public bool Spawned { get; set; }

        public SpawnPointConstraints SpawnConstaints { get; set; }

        /// <summary>
        /// An empty constraints object counts the same as none.
        /// </summary>
        [JsonIgnore]
        public bool HasSpawnConstaint => SpawnConstaints != null && SpawnConstaints.ConstraintCount > 0;

        public string AiProjectDescription { get; set; } = "";

        public int LoopIndex { get; set; } = -1;

        [NonSerialized]
        [JsonIgnore]
        public Fleet SpawnedFleet = null;

        public WorldStateFleet()
        {

        }

        #region Management

        /// <summary>
        /// The constraints object is created on first use, so a fleet without constraints can keep
        /// it null.
        /// </summary>
        public SpawnPointConstraint AddSpawnConstraint(SpawnPointConstraint newConstaint)
        {
            if (SpawnConstaints == null)
                SpawnConstaints = new SpawnPointConstraints();

            return SpawnConstaints.Add(newConstaint);
        }

        public void InsertIntoWorldSpecification(FactionObjectId id)
        {
            Id = id;
        }

        #endregion

        /// <summary>
        /// The faction id is written into the fleet's own Id object before the forces are
        /// initialised, so each force receives the updated fleet id. A null SpecialFleetId is
        /// replaced by NoLinkage so that the AppearsValid check cannot fail. A valid link is then
        /// re-resolved through myFaction, which must not be null in that case.
        /// </summary>
        public void PostLoadInitiate(FactionSpecifications factions, FactionSpecificationFaction myFaction, ObjectId factionId, PostLoadInitiateType loadedState)
        {
            Id.FactionId = factionId;

            Forces.ForEach(f => f.PostLoadInitiate(factions, myFaction, factionId, Id, loadedState));

            if (loadedState != PostLoadInitiateType.LoadedSave)
            {
                Spawned = false;
                SpawnedFleet = null;
            }

            SpecialFleetId = SpecialFleetId ?? FactionObjectId.NoLinkage;

            if (SpecialFleetId.AppearsValid)
                SpecialFleetId = myFaction.SpecialFleets.GetId(SpecialFleetId);
        }

        /// <summary>
        /// The force is added before its id is checked, and an id equal to NoLinkage is replaced by
        /// a new ObjectId. A force with an empty name takes the name of its linked design if that
        /// design is found.
        /// </summary>
        public WorldStateForce AddForce(WorldStateForce newForce)
        {
            newForce.FleetId = Id;
            newForce.FactionId = Id.FactionId;

            Forces.Add(newForce);

            if (newForce.Id == ObjectId.NoLinkage)
            {
                newForce.Id = new ObjectId(true);
            }

            if (string.IsNullOrEmpty(newForce.Name))
            {
                WorldSpecificationFactionDesign design = WorldSpecificationFactionDesigns.GetDesignOfFaction(newForce.DesignId);

                if (design != null)
                    newForce.Name = design.Name;
            }

            return newForce;
        }

        public WorldStateFleetOrder AddOrder(WorldStateFleetOrder newOrder)
        {
            Orders.Add(newOrder);

            return newOrder;
        }

        /// <summary>
        /// Spawned and SpawnedFleet are not carried over, so the copy starts unspawned. HQ info,
        /// constraints, forces and orders are copied through their own DeepCopy, while Id and
        /// SpecialFleetId are assigned directly.
        /// </summary>
        public WorldStateFleet DeepCopy()
        {
            WorldStateFleet newSpec = new WorldStateFleet
            {
                Name = Name,
                Id = Id,
                Position = Position,
                Rotation = Rotation,
                SpecialFleetId = SpecialFleetId,
                eNameSource = eNameSource,
                HqFleetInfo = HqFleetInfo != null ? HqFleetInfo.DeepCopy() : null,
                SpawnTime = SpawnTime,
                SpawnConstaints = SpawnConstaints != null ? SpawnConstaints.DeepCopy() : null,
                LoopIndex = LoopIndex,
                AiProjectDescription = AiProjectDescription
            };

            Forces.ForEach(F => newSpec.Forces.Add(F.DeepCopy()));
            Orders.ForEach(O => newSpec.Orders.Add(O.DeepCopy()));

            return newSpec;
        }

        public ToolTip GetToolTip()
        {
            FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(Id.FactionId);

            // Position.y is joined to the localised unit text. For a fleet named Alpha at a height
            // of 120.5, this gives "Alpha (faction name in its colour) (120.5m)".
            string fleetbuilder = string.Format("{0} ({1}) ({2})", Name, Strings.ColorThisString(faction.Name, faction.Color), Position.y + _locFile.Get("Unit_M", "m"));

            return new ToolTip(fleetbuilder);
        }

        public void SetFleetSpawned(Fleet F)
        {
            Spawned = true;
            SpawnedFleet = F;
        }


        /// <summary>
        /// For comparing to the ideal fleet elevation range. A fleet will react itself to prevent this from occurring, so should only be an issue during initial spawn
        /// Finds the minimum of all max altitudes of forces in the fleet
        /// </summary>
        public float GetMaxAltitude()
        {
            // An empty fleet reports 0.
            if (ForceCount == 0)
                return 0;

            // The starting value is what remains when no force has a design that can be found. For
            // designs with maximum altitudes 500 and 300, the result is 300.
            float height = 1000000;

            foreach (WorldStateForce force in Forces)
            {
                WorldSpecificationFactionDesign design = WorldSpecificationFactionDesigns.GetDesignOfFaction(force.DesignId);

                if (design != null)
                    height = Mathf.Min(height, design.ZENLELIX.MaxAltitude);
            }

            return height;
        }
    }
}
