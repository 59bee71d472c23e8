/*
 * Describes one special fleet of a faction: its names, spawn timing and weight, formation
 * settings, and an ordered list of blueprint ids that name designs. The owning collection sets Id
 * before blueprint slots are added, since a new slot takes its faction part from Id. When
 * spawning, the blueprints are cycled to count how many forces the available materials pay for. If
 * ExactNumberOfForces is set, the count is one per blueprint instead, and GetFormation lays out
 * that many forces.
 */
namespace SeltaVel.Ftd.Planets.Factions.SpecialFleets
{	
    using System.Collections.Generic;
    using SeltaVel.Core.Id;
    using SeltaVel.Core.Logger;
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Localisation.Widgets;
    using SeltaVel.Ftd.Planets.Instances;
    using SeltaVel.Ftd.Planets.Instances.Headers;
    using SeltaVel.Ftd.Planets.Factions.Designs;
    using Newtonsoft.Json;

	public class WorldSpecificationSpecialFleet
	{
	    public WorldSpecificationSpecialFleet DeepCopy()
	    {
	        // Copies through a JSON round trip, so every serialized property, including Id and the
	        // blueprint list, comes back as a new object. The JsonIgnore properties are computed
	        // and need no copy.
	        return JsonConvert.DeserializeObject<WorldSpecificationSpecialFleet>(JsonConvert.SerializeObject(this));
	    }

		public FactionObjectId Id { get; set; }
		
		public LocalStringScraped Name { get; set; } = new LocalStringScraped();
		public LocalStringScraped Description { get; set; } = new LocalStringScraped();

		public bool ExactNumberOfForces { get; set; }

		public float FirstSeenTimeInHours { get; set; }
		public float BlockadeDistanceFactor { get; set; } = 1;
		public float RelativeLikelihoodOfSpawn { get; set; }
		public enumTeam Faction { get; set; }

		public enumFormation eFormation { get; set; }
		public float FormationFirstArg { get; set; }
		public float FormationSecondArg { get; set; }
		public float FormationThirdArg { get; set; }

		public List<FactionObjectId> Blueprints { get; set; } = new List<FactionObjectId>();
		/// <summary>
		/// A value of -1 means no override, which is what IsAltitudeOverriden tests.
		/// </summary>
		public float AltitudeOverride { get; set; } = -1;
		public DesignDifficulty Difficulty { get; set; } = DesignDifficulty.Expert;
		public SpecialFleetType SpecialFleetType { get; set; }

        public float AdventureModeDifficultyMean { get; set; } = 50;
		public float AdventureModeDifficultySigma { get; set; } = 10;
		public float AdventureModeChance { get; set; } = 1;

        [JsonIgnore]
		public bool IsAltitudeOverriden => this.AltitudeOverride != -1;
		[JsonIgnore]
		public int BlueprintCount => this.Blueprints.Count;

		[JsonConstructor]
		public WorldSpecificationSpecialFleet()
		{

		}

		public WorldSpecificationSpecialFleet(string name)
		{
			this.Name.ScrapableEnglish = name;
		}

		public void InsertIntoWorldSpecification(FactionObjectId id)
        {
            this.Id = id;
        }

		public void AddBlueprintSlot()
		{
			// Adds an empty slot whose faction part comes from this fleet's Id and whose object
			// part is NoLinkage, so Id must already be set.
			Blueprints.Add(new FactionObjectId(Id.FactionId, ObjectId.NoLinkage));
		}

		public void RemoveBlueprintSlot()
		{
			// Does nothing on an empty list.
			if (Blueprints.Count > 0)
			{
				Blueprints.RemoveAt(Blueprints.Count - 1);
			}
		}

		public FactionObjectId GetBlueprintModIfNeccessary(int i)
		{
			if (this.BlueprintCount > 0)
			{
				// The index wraps, so with three blueprints index 4 returns Blueprints[1]. With no
				// blueprints the result is null.
				return this.Blueprints[i % this.BlueprintCount];
			}
			else
			{
				return null;
			}
		}

		public Formation GetFormation(int forceCount)
		{
			return Formations.GetFormation(eFormation, forceCount, FormationFirstArg, FormationSecondArg, FormationThirdArg);
		}

		public int DetermineNumberOfForcesToSpawn(float materials)
		{
			if (ExactNumberOfForces)
			{
				// One force per blueprint slot, whatever the materials.
				return Blueprints.Count;
			}
			else
			{
				int i = 0;
				// Counts forces until the materials run out, capped at 21. Example: 250 materials
				// with blueprints costing 100 and 200 leave 150 after i=0 and -50 after i=1,
				// giving 2. Materials of 0 or less give 0. A blueprint whose design is not found
				// costs nothing but still counts, so if none resolve the loop runs to the cap.
				while(materials > 0 && i <= 20)
				{
					FactionObjectId modIfNeccessary = this.GetBlueprintModIfNeccessary(i);
				    WorldSpecificationFactionDesign design = WorldSpecificationFactionDesigns.GetDesignOfFaction(modIfNeccessary);
					if (design != null)
					{
						materials -= design.MaterialCostToBuild();
					}
					i++;
				}
				return i;
			}
		}
		
		public float CostOfAllDesigns()
		{
			float cost = 0;
			foreach (FactionObjectId i in Blueprints)
			{
			    // Designs that are not found add nothing to the sum.
			    WorldSpecificationFactionDesign design = WorldSpecificationFactionDesigns.GetDesignOfFaction(i);
				if (design != null)
				{
					cost += design.MaterialCostToBuild();
				}
			}
			return cost;
		}

		public bool CheckConstraints(float time_hours, float strength)
		{
			// Only the time is checked, strictly, and strength is ignored. A time equal to
			// FirstSeenTimeInHours does not match.
			return time_hours > FirstSeenTimeInHours;
		}

	    public float GetChanceOfSpawn()
	    {
	        float Likelihood = RelativeLikelihoodOfSpawn;
	        // Weighted the same way as generic fleets, using this fleet's likelihood and
	        // difficulty. InstanceSpecification.i must already be set.
	        float True = SpawnChanceModifier.GetSpawnChance(Likelihood, (int)Difficulty, InstanceSpecification.i.Header.CommonSettings.DesignDifficultyWeighting);
	        return True;
	    }
	}
}
