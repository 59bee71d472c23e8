/*
 * Keeps one faction's list of fleet records for a running instance. Editor additions receive a new
 * fleet id built from the faction id held in Id, while fleets saved from play are marked spawned
 * and only kept if they contain forces. Editor removal invalidates the removed fleet's id in
 * place. PostLoadInitiate re-stamps the faction id, drops null entries and passes loading down to
 * each fleet. DeepCopy duplicates every fleet.
 */
using SeltaVel.Core.Id;
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Core.Logger;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets
{
    [Serializable]
    public class InstanceFactionFleets
    {
        public ObjectId Id { get; set; }

        public List<WorldStateFleet> Fleets { get; set; }

        [JsonIgnore]
        public int FleetCount => Fleets.Count;

        public InstanceFactionFleets(ObjectId id)
        {
            Id = id;

            Fleets = new List<WorldStateFleet>();
        }

        #region Management

        public WorldStateFleet AddFleetToSave(WorldStateFleet newFleet)
        {
            // A fleet with no forces is handed back to the caller but is neither marked spawned
            // nor added to the list.
            if (newFleet.ForceCount == 0)
            {
                AdvLogger.LogInfo($"Will not be saving this fleet ({newFleet.Name}) as it has no forces - perhaps it was maintained by sub spawns.", LogOptions.DevelopersOnly);
                return newFleet;
            }

            newFleet.Spawned = true;

            Fleets.Add(newFleet);

            return newFleet;
        }

        // Can do as we assume invariance of factionId etc
        public WorldStateFleet AddFleetEditor(WorldStateFleet newFleet)
        {
            // The new id pairs this collection's faction id with a fresh ObjectId and overwrites
            // whatever Id the fleet had.
            newFleet.InsertIntoWorldSpecification(GetANewFleetId());

            Fleets.Add(newFleet);

            return newFleet;
        }

        // Can do as we assume invariance of factionId etc
        public void RemoveFleetEditor(WorldStateFleet fleetToRemove)
        {
            if (Fleets.Contains(fleetToRemove))
            {
                // We toggle that it is not valid as we may have others referencing this, who will then check it is the same object to the fleet it should be referencing
                fleetToRemove.Id.ObjectId.Id = -1;

                Fleets.Remove(fleetToRemove);
            }
            else
            {
                AdvLogger.LogError("The fleet you are trying to remove does not exist", LogOptions.CollapseRepeats);
            }
        }

        /// <summary>
        /// Retrieve fleet
        /// </summary>
        public WorldStateFleet GetFleet(FactionObjectId i)
        {
            // Matches with the == operator on FactionObjectId; returns null when no fleet matches.
            return Fleets.FirstOrDefault(s => s.Id == i);
        }

        #endregion

        public void PostLoadInitiate(FactionSpecifications factions, FactionSpecificationFaction myFaction, ObjectId factionIdReference, PostLoadInitiateType loadedState)
        {
            Id = factionIdReference;

            // Null entries are dropped before the loop, so the fleets' own PostLoadInitiate is
            // never called on null.
            Fleets.RemoveAll(F => F == null);

            foreach (WorldStateFleet fleet in Fleets)
            {
                fleet.PostLoadInitiate(factions, myFaction, Id, loadedState);
            }
        }

        // Gets an id for a new fleet
        public FactionObjectId GetANewFleetId()
        {
            // Pairs this faction's Id with a new ObjectId(true); the overload below uses a given
            // ObjectId instead.
            return new FactionObjectId(Id, new ObjectId(true));
        }

        public FactionObjectId GetANewFleetId(ObjectId fleetId)
        {
            return new FactionObjectId(Id, fleetId);
        }

        public InstanceFactionFleets DeepCopy()
        {
            InstanceFactionFleets newSpec = new InstanceFactionFleets(Id)
            {
                Id = Id,
            };

            // Each fleet is copied through its own DeepCopy, so forces and orders are duplicated
            // too.
            Fleets.ForEach(F => newSpec.Fleets.Add(F.DeepCopy()));

            return newSpec;
        }
    }
}
