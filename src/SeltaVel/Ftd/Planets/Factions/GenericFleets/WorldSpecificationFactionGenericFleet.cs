/*
 * Describes one generic fleet category of a faction: its spawn weight, name patterns, the time and
 * strength window in which it may appear, and a design difficulty. The owning collection assigns
 * its Id through InsertIntoWorldSpecification. Callers test the window with CheckConstraints and
 * pick a fleet name with GenerateName. GetChanceOfSpawn gives a difficulty-weighted spawn chance
 * and reads the current instance's common settings.
 */
namespace SeltaVel.Ftd.Planets.Factions.GenericFleets
{
    using System;
    using System.Collections.Generic;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Id;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ftd.Planets.Instances.Headers;
    using Newtonsoft.Json;
    using SeltaVel.Ftd.Planets.Instances;

    public class WorldSpecificationFactionGenericFleet
    {
        public static ILocFile _locFile;
        static WorldSpecificationFactionGenericFleet()
        {
            _locFile = Loc.GetFile("Factions_WorldSpecificationFactionGenericFleet");
        }

        /// <summary>
        /// Numbers and strings are copied as they are, and Id is assigned as the same object.
        /// NameGenerationStrings is copied into the new list the constructor creates, so editing
        /// the copy's list leaves this one unchanged.
        /// </summary>
        public WorldSpecificationFactionGenericFleet DeepCopy()
        {
            var toReturn = new WorldSpecificationFactionGenericFleet()
            {
                Id = Id,
                RelativeProbabilityOfSpawning = RelativeProbabilityOfSpawning,
                Name = Name,
                Description = Description,
                SeenAfter_Hours = SeenAfter_Hours,
                SeenBefore_Hours = SeenBefore_Hours,
                MinimumFleetStrength = MinimumFleetStrength,
                MaximumFleetStrength = MaximumFleetStrength,
                Difficulty = Difficulty
            };

            NameGenerationStrings.ForEach(t => toReturn.NameGenerationStrings.Add(t));

            return toReturn;
        }
     
        public FactionObjectId Id { get; set; }

        public float RelativeProbabilityOfSpawning { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public List<string> NameGenerationStrings { get; set; }
        public float SeenAfter_Hours { get; set; }

        public float SeenBefore_Hours { get; set; }
        public float MinimumFleetStrength { get; set; }

        public float MaximumFleetStrength { get; set; }

        public DesignDifficulty Difficulty { get; set; }
       
        /// <summary>
        /// SeenAfter_Hours and MinimumFleetStrength start at 0 and both upper bounds at 1000. So a
        /// default fleet on its own passes both coverage tests in GenericFleetChecker.
        /// </summary>
        public WorldSpecificationFactionGenericFleet()
        {
            this.Name = "";
            this.Description = "";
            this.NameGenerationStrings = new List<string>();
            this.MaximumFleetStrength = 1000;
            this.SeenBefore_Hours = 1000;
            this.Difficulty = DesignDifficulty.Expert;
        }
	
		public void InsertIntoWorldSpecification(FactionObjectId newId)
		{
			this.Id = newId;
		}
		
		
        /// <summary>
        /// Both lower bounds are strict, so time 0 or strength 0 never matches. SeenBefore_Hours
        /// &gt;= 1000 leaves the time window open at the top. A MaximumFleetStrength &gt;= 500
        /// leaves the strength window open at the top, as GenericFleetChecker
        /// asks coverage only up to strength 500.
        /// </summary>
        public bool CheckConstraints(float time_hours, float strength)
        {
            return time_hours > this.SeenAfter_Hours && (time_hours < this.SeenBefore_Hours || this.SeenBefore_Hours >= 1000f)
                && strength > this.MinimumFleetStrength && (strength < this.MaximumFleetStrength || this.MaximumFleetStrength >= 500f);
        }

        public string GenerateName()
        {
            if (this.NameGenerationStrings.Count > 0)
            {
                // The pattern is picked with the unseeded random source, so names differ between
                // runs.
                int patternIndex = GAME_STATE.SysRandomUnseeded.Next(this.NameGenerationStrings.Count);
                string loc = this.NameGenerationStrings[patternIndex];
                string fleetPrefix = Aux.GetFleetPrefix();
                // This uses Replace rather than string formatting, so a pattern holding other
                // braces keeps them as they are instead of failing to format.
                return loc.Replace("{0}", fleetPrefix);
            }
            else
            {
                // With no patterns, the name falls back to the localized Expeditionary Force text
                // around the fleet prefix.
                string fleetPrefix = Aux.GetFleetPrefix();
                return _locFile.Format("String_ExpeditionaryForce", "{0} Expeditionary Force", fleetPrefix );
            }
        }
	
	    public float GetChanceOfSpawn()
	    {
	        float Likelihood = RelativeProbabilityOfSpawning;
	        // The difficulty enum is passed as its integer value, together with the instance-wide
	        // difficulty weighting. InstanceSpecification.i and its header must already be set.
	        float True = SpawnChanceModifier.GetSpawnChance(Likelihood, (int)Difficulty, InstanceSpecification.i.Header.CommonSettings.DesignDifficultyWeighting);
	        return True;
	    }
    }
}
