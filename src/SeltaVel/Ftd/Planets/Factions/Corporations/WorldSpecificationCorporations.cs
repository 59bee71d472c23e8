/*
 * Holds a faction's corporations. Each corporation added gets a FactionObjectId made from the
 * owning faction's id plus a newly constructed ObjectId, and removal sets that id's object part to
 * -1 before the entry is dropped. After loading, PostLoadInitiate must run with the faction's id
 * so that null entries are removed and every entry's FactionId points back to it. Lookups then
 * match either the object part alone or the full id, and the static helper resolves a full id
 * through the global faction list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ftd.Planets.Factions;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets.Factions.Corporations
{
    public class WorldSpecificationFactionCorporation
	{
		public FactionObjectId Id { get; set; }

		/// <summary>
		/// Called by AddNew, and it replaces whatever Id the corporation had before.
		/// </summary>
		public void InsertIntoWorldSpecification(FactionObjectId Id)
		{
			this.Id = Id;
		}
		
		public LocalStringScraped Name { get; set; } = new LocalStringScraped();
		public LocalStringScraped Description { get; set; } = new LocalStringScraped();

		[JsonConstructor]
		public WorldSpecificationFactionCorporation()
		{

		}

		/// <summary>
		/// Only the English scrapable text is set, so Description stays empty.
		/// </summary>
		public WorldSpecificationFactionCorporation(string name)
		{
			this.Name.ScrapableEnglish = name;
		}

	    /// <summary>
	    /// Name, Description and Id are cloned, so editing or removing the copy leaves this one as it
	    /// was.
	    /// </summary>
	    public WorldSpecificationFactionCorporation DeepCopy()
	    {
	        return new WorldSpecificationFactionCorporation
	        {
	            Name = new LocalStringScraped(Name),
				Description = new LocalStringScraped(Description),
				Id = Id?.DeepCopy()
	        };
	    }
	}

    public class WorldSpecificationFactionCorporations
    {
		public ObjectId Id { get; set; }

		public List<WorldSpecificationFactionCorporation> Corporations { get; set; }

		/// <summary>
		/// It is derived from the list, and JsonIgnore keeps it out of serialized data.
		/// </summary>
		[JsonIgnore]
		public int CorporationCount
		{
			get { return this.Corporations.Count; }
		}

		public WorldSpecificationFactionCorporations(ObjectId factionId)
		{
			this.Id = factionId;

			this.Corporations = new List<WorldSpecificationFactionCorporation>();
		}

		public WorldSpecificationFactionCorporation AddNew(WorldSpecificationFactionCorporation newCorp)
		{
		    // This overwrites any Id the corporation arrived with, including one cloned by
		    // DeepCopy, so each added entry gets its own object id under this faction.
		    newCorp.InsertIntoWorldSpecification(new FactionObjectId(this.Id, new ObjectId(true)));
		    this.Corporations.Add(newCorp);
		    return newCorp;
		}

		public void RemoveCorporation(WorldSpecificationFactionCorporation objectToRemove)
		{
			if (this.Corporations.Contains(objectToRemove))
			{
				// With the object part at -1, GetCorporationOfFaction returns null for any holder
				// still keeping this Id object.
				objectToRemove.Id.ObjectId.Id = -1;
				this.Corporations.Remove(objectToRemove);
				return;
			}

			AdvLogger.LogError("Corporation you're trying to remove does not exist in world specification");
		}

		public void PostLoadInitiate(ObjectId factionIdReference)
		{
		    this.Id = factionIdReference;
			// Deserialized data can hold null entries, and dropping them first keeps the ForEach
			// below from reaching a null.
			this.Corporations = this.Corporations.Where(c => c != null).ToList();
		    this.Corporations.ForEach(c => c.Id.FactionId = Id);
		}

        /// <summary>
        /// Matches on the object part only and ignores which faction the id names.
        /// </summary>
        public WorldSpecificationFactionCorporation GetCorporation(ObjectId i)
        {
            return this.Corporations.FirstOrDefault(s => s.Id.ObjectId == i);
        }

        public WorldSpecificationFactionCorporation GetCorporation(FactionObjectId i)
        {
            return this.Corporations.FirstOrDefault(s => s.Id == i);
        }

        /// <summary>
        /// Returns the stored Id of the matching entry. It returns NoLinkage when the id is null,
        /// fails AppearsValid or matches nothing.
        /// </summary>
        public FactionObjectId GetId(FactionObjectId id)
        {
            if (id != null && id.AppearsValid)
            {
                WorldSpecificationFactionCorporation d = Corporations.FirstOrDefault(f => f.Id == id);

                return d != null ? d.Id : FactionObjectId.NoLinkage;
            }
            return FactionObjectId.NoLinkage;
        }

        public static WorldSpecificationFactionCorporation GetCorporationOfFaction(FactionObjectId Id)
        {
            // A part set to -1, as RemoveCorporation does, counts as no link, and null is returned
            // without any lookup.
            if (Id == null || Id.FactionId.Id == -1 || Id.ObjectId.Id == -1)
                return null;

            return FactionSpecifications.i.GetFaction(Id.FactionId).Corporations.GetCorporation(Id.ObjectId);
        }

	}
}
