/*
 * Holds the per-instance state of one faction: its id, controller kind, players, fleets, resource
 * store, role and limits, plus a runtime control object that is never serialized. A new faction
 * gets its id and sub-objects from InsertIntoWorldSpecification. A loaded faction is rebound
 * through PostLoadInitiate, which maps the stored id against the faction specifications and only
 * then sets up fleets, resources and control. DeepCopy duplicates the parts held here, and
 * RemoveAllPersonalDataWhenSavingPlanet clears spawn links on fleets and forces before a save.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SeltaVel.Core.Timing;
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;

namespace SeltaVel.Ftd.Planets.Instances.Factions
{
    [Serializable]
    public class WorldSpecificationFactionPlayerSpawnInfo
    {
        public Core.Types.Vector3d Position { get; set; }
        public UnityEngine.Quaternion Rotation { get; set; }
        public string Identifier1 { get; set; }
        public string Identifier2 { get; set; }

        public WorldSpecificationFactionPlayerSpawnInfo DeepCopy()
        {
            return new WorldSpecificationFactionPlayerSpawnInfo
                {Position = Position, Rotation = Rotation, Identifier1 = Identifier1, Identifier2 = Identifier2};
        }
    }

    [Serializable]
    public class InstanceFaction
    {
        public ObjectId Id { get; set; }
        public FactionController eController { get; set; } = FactionController.AI_General;
        public InstanceFactionPlayers Players { get; set; }
        public InstanceFactionFleets Fleets { get; set; }
        public TeamResourceStore ResourceStore { get; set; }

        public FactionRoleInInstance Role { get; set; } = FactionRoleInInstance.Present;
        
        public FactionOverrides AllowableOverrides { get; set; } = FactionOverrides.FlagAndFleetColors;

        public float RPFactor { get; set; } = 1;

        public InstanceFactionFavourites Favourites { get; set; } = new InstanceFactionFavourites();
        
        
        public float VolumeAllowance { get; set; } = float.PositiveInfinity;

        public float PeakTerritorySize { get; set; } = 0f;

        
        //Runtime
        [NonSerialized]
        [JsonIgnore]
        public FactionRunTimeControl Control;
        
        /// <summary>
        /// Looked up through the FactionSpecifications singleton on every access, so it follows the
        /// current Id rather than being stored.
        /// </summary>
        [JsonIgnore]
        public FactionSpecificationFaction FactionSpec => FactionSpecifications.i.GetFaction(Id);

        public InstanceFaction()
        {
        }

        /// <summary>
        /// Players, Fleets and ResourceStore stay null after the parameterless constructor, so this
        /// must run before a new faction is used. Every sub-object is built with the new id.
        /// </summary>
        public void InsertIntoWorldSpecification(ObjectId newId)
        {
            Id = newId;
            Players = new InstanceFactionPlayers();
            this.Fleets = new InstanceFactionFleets(Id);
            ResourceStore = new TeamResourceStore(Id);
            Control = new FactionRunTimeControl(Id);
        }
        
        
        public void Timestep(ITimeStep t) {}


        public bool PostLoadInitiate(FactionSpecifications factions, PostLoadInitiateType loadedState)
        {
            // Id is replaced by whatever the specifications map it to. When the result does not
            // appear valid, the method returns false and leaves fleets, resources and control
            // untouched.
            Id = factions.GetId(Id);
            if (Id.AppearsValid)
            {
                Fleets.PostLoadInitiate(factions, factions.GetFaction(Id), Id, loadedState);
                ResourceStore.PostLoadInitiate(Id);
                // Control is excluded from serialization, so after loading it is null and is
                // created here before its own initialisation.
                Control = Control ?? new FactionRunTimeControl(Id);
                Control.PostLoadInitiate(Id);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Flattens every force of every fleet into one new list. The list is new, but the force
        /// objects in it are the faction's own.
        /// </summary>
        public List<WorldStateForce> AllForces()
        {
            var forces = new List<WorldStateForce>();
            Fleets.Fleets.ForEach(t => t.Forces.ForEach(_t=>forces.Add(_t)));
            return forces;
        }
        
        public InstanceFaction DeepCopy()
        {
            // Creates the source's Control if it is missing, so calling DeepCopy also gives the
            // source a runtime control.
            Control = Control ?? new FactionRunTimeControl(Id);
            var copy = new InstanceFaction
            {
                Id = Id,
                Players = Players.DeepCopy(),
                Fleets = Fleets.DeepCopy(),
                ResourceStore = ResourceStore.DeepCopy(),
                eController = eController,
                Role = Role,
                Control = Control.DeepCopy(),
                RPFactor = RPFactor,
                Favourites = Favourites.DeepCopy(),
                VolumeAllowance = VolumeAllowance
            };
            return copy;
        }

        public void RemoveAllPersonalDataWhenSavingPlanet()
        {
            // Clears the spawn flags and references at both fleet and force level, so the saved
            // data keeps no links to objects spawned in the running game.
            foreach (var f in Fleets.Fleets)
            {
                f.Spawned = false;
                f.SpawnedFleet = null;
                foreach (var _f in f.Forces)
                {
                    _f.SpawnedForce = null;
                    _f.Spawned = false;
                }
            }
        }
    }
}
