/*
 * Holds a faction's special fleets. Each added fleet gets a FactionObjectId under this faction,
 * and a removed fleet has that id's object part set to -1. PostLoadInitiate must run after loading
 * and be given the faction itself. It relinks every fleet's blueprint ids through the faction's
 * design list and drops those that do not come back valid. Lookups then match by object part or by
 * full id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Factions.Designs;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Factions.SpecialFleets
{
    public class WorldSpecificationFactionSpecialFleets
    {
		public ObjectId Id { get; set; }
		
		public List<WorldSpecificationSpecialFleet> SpecialFleets { get; set; }

		[JsonIgnore]
		public int FleetCount
		{
			get { return this.SpecialFleets.Count; }
		}

		public WorldSpecificationFactionSpecialFleets(ObjectId factionId)
		{
			this.Id = factionId;
		    this.SpecialFleets = new List<WorldSpecificationSpecialFleet>();
		}

		/// <summary>
		/// This overwrites the fleet's Id. The fleet's AddBlueprintSlot reads Id.FactionId, so
		/// slots should be added only after this call.
		/// </summary>
		public WorldSpecificationSpecialFleet AddSpecialFleet(WorldSpecificationSpecialFleet newFleet)
		{
		    newFleet.InsertIntoWorldSpecification(new FactionObjectId(Id, new ObjectId(true)));
		    this.SpecialFleets.Add(newFleet);
		    return newFleet;
		}

		public void RemoveSpecialFleet(WorldSpecificationSpecialFleet fleetToRemove)
		{
			if (this.SpecialFleets.Contains(fleetToRemove))
			{
				// The Id object is changed before the fleet leaves the list, so any holder still
				// keeping that object sees the -1.
				fleetToRemove.Id.ObjectId.Id = -1;
				this.SpecialFleets.Remove(fleetToRemove);
				return;
			}

			AdvLogger.LogError("The fleet you are trying to remove does not exist");
		}

	    public WorldSpecificationSpecialFleet GetFleet(ObjectId i)
	    {
	        return this.SpecialFleets.FirstOrDefault(s => s.Id.ObjectId == i);
	    }

        public WorldSpecificationSpecialFleet GetFleet(FactionObjectId i)
	    {
	        return this.SpecialFleets.FirstOrDefault(s => s.Id == i);
	    }

        public void PostLoadInitiate(FactionSpecificationFaction faction, ObjectId factionIdReference)
        {
            this.Id = factionIdReference;
            this.SpecialFleets = this.SpecialFleets.Where(T => T != null).ToList();
            foreach (var fleet in this.SpecialFleets)
            {
                // Each blueprint is swapped for the id the faction's design list returns for it.
                // Entries failing AppearsValid are then filtered out, which can shrink the list.
                for(int i=0; i<fleet.Blueprints.Count; i++)
                    fleet.Blueprints[i] = faction.Designs.GetId(fleet.Blueprints[i]);

                fleet.Blueprints = fleet.Blueprints.Where(f => f.AppearsValid).ToList();
                // Repoints the fleet to the faction id given to this call.
                fleet.Id.FactionId = this.Id;
            }
        }

	    public FactionObjectId GetId(FactionObjectId id)
	    {
            if (id != null && id.AppearsValid)
            {
                WorldSpecificationSpecialFleet d = SpecialFleets.FirstOrDefault(f => f.Id == id);

                return d != null ? d.Id : FactionObjectId.NoLinkage;
            }
            return FactionObjectId.NoLinkage;
	    }

        public static WorldSpecificationSpecialFleet GetSpecialFleetOfFaction(FactionObjectId Id)
        {
            // Validity here is decided by AppearsValid alone, not by checking each part for -1.
            if (Id == null || !Id.AppearsValid)
                return null;

            return FactionSpecifications.i.GetFaction(Id.FactionId).SpecialFleets.GetFleet(Id.ObjectId);
        }
	}
}
