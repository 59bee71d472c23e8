/*
 * Holds a faction's generic fleet categories and starts every new collection with one default All
 * Designs category that carries six name patterns. Adding a fleet gives it a FactionObjectId made
 * from this collection's faction id and a newly constructed ObjectId, and removing one sets that
 * id's object part to -1. After deserialization, PostLoadInitiate must be called with the
 * faction's id to drop null entries and repoint each fleet's FactionId. The static helper resolves
 * a full id through the global faction list. It returns null when either part is -1 or the faction
 * is not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets.Factions.GenericFleets
{
    public class WorldSpecificationFactionGenericFleets
    {
        public static ILocFile _locFile;
        static WorldSpecificationFactionGenericFleets()
        {
            _locFile = Loc.GetFile("Factions_WorldSpecificationFactionGenericFleets");
        }

        public ObjectId Id { get; set; }	

        public List<WorldSpecificationFactionGenericFleet> GenericFleets { get; set; }

        /// <summary>
        /// Computed from the list and kept out of serialized data.
        /// </summary>
        [JsonIgnore]
        public int FleetCount
        {
            get { return this.GenericFleets.Count; }
        }

        public WorldSpecificationFactionGenericFleets(ObjectId factionId)
        {
            this.Id = factionId;

            this.GenericFleets = new List<WorldSpecificationFactionGenericFleet>();

            // Going through AddGenericFleet gives the default category its Id before the name
            // patterns are added. Its default window starts at 0 with upper bounds of 1000, so it
            // alone satisfies GenericFleetChecker.
            WorldSpecificationFactionGenericFleet CommonFleet = AddGenericFleet(new WorldSpecificationFactionGenericFleet
            {
                Name = _locFile.Get("Section_AllDesigns", "All Designs (Default)", true),
                Description = _locFile.Get("Section_AllDesigns_Desc", "Every design by default is subscribed into this category. You can make this category less likely to spawn, unsubscribe designs from this category or delete this category all together (deleting this category is a pretty drastic action)", true),
                RelativeProbabilityOfSpawning = 1
            });

            // Each pattern keeps {0}, which GenerateName replaces with the fleet prefix.
            CommonFleet.NameGenerationStrings.Add(_locFile.Get("String_ExplorationTeam", "{0} Exploration team", true));
            CommonFleet.NameGenerationStrings.Add(_locFile.Get("String_Army", "The {0} Army", true));
            CommonFleet.NameGenerationStrings.Add(_locFile.Get("String_AirWing", "{0} Air wing", true));
            CommonFleet.NameGenerationStrings.Add(_locFile.Get("String_Airborne", "{0} Airborne", true));
            CommonFleet.NameGenerationStrings.Add(_locFile.Get("String_MerchantileNavy", "{0} Merchantile Navy", true));
            CommonFleet.NameGenerationStrings.Add(_locFile.Get("String_DefenceForce", "The {0} Defence Force", true));
        }

        public WorldSpecificationFactionGenericFleet AddGenericFleet(WorldSpecificationFactionGenericFleet newFleet)
        {
            // Any existing Id is overwritten, so a fleet produced by DeepCopy gets its own id
            // here.
            newFleet.InsertIntoWorldSpecification(new FactionObjectId(Id, new ObjectId(true)));
            this.GenericFleets.Add(newFleet);
            return newFleet;
        }

        public void RemoveGenericFleet(WorldSpecificationFactionGenericFleet fleetToRemove)
        {
            if (this.GenericFleets.Contains(fleetToRemove))
            {
                // With the object part at -1, GetGenericFleetForFaction returns null for any id
                // object still held elsewhere.
                fleetToRemove.Id.ObjectId.Id = -1;
                this.GenericFleets.Remove(fleetToRemove);
                return;
            }

            AdvLogger.LogError("The fleet you are trying to remove does not exist");
        }

        /// <summary>
        /// Matches on the object part only.
        /// </summary>
        public WorldSpecificationFactionGenericFleet GetFleet(ObjectId i)
        {
            return GenericFleets.FirstOrDefault(s => s.Id.ObjectId == i);
        }

        public WorldSpecificationFactionGenericFleet GetFleet(FactionObjectId i)
        {
            return GenericFleets.FirstOrDefault(s => s.Id == i);
        }

        public void PostLoadInitiate(ObjectId factionIdReference)
        {
            this.Id = factionIdReference;
            // Nulls from loaded data are removed first so the ForEach below never reaches one.
            this.GenericFleets = this.GenericFleets.Where(T => T != null).ToList();
            GenericFleets.ForEach(F => F.Id.FactionId = Id);
        }

        /// <summary>
        /// Returns the stored Id instance of the matching fleet. It returns NoLinkage when the id
        /// is null, fails AppearsValid or matches no fleet.
        /// </summary>
        public FactionObjectId GetId(FactionObjectId id)
        {
            if (id != null && id.AppearsValid)
            {
                WorldSpecificationFactionGenericFleet d = GenericFleets.FirstOrDefault(f => f.Id == id);

                return d != null ? d.Id : FactionObjectId.NoLinkage;
            }
            return FactionObjectId.NoLinkage;
        }

        public static WorldSpecificationFactionGenericFleet GetGenericFleetForFaction(FactionObjectId Id)
        {
            if (Id == null || Id.FactionId.Id == -1 || Id.ObjectId.Id == -1)
                return null;

            FactionSpecificationFaction factionSpecificationFaction = FactionSpecifications.i.GetFaction(Id.FactionId);
            return factionSpecificationFaction != null ? factionSpecificationFaction.GenericFleets.GetFleet(Id.ObjectId) : null;
        }
    }
}
