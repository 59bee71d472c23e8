/*
 * Holds the clean-up rules for constructs in an instance, each an on/off switch paired with its
 * threshold values: sinking below an altitude under a health fraction, health under a fraction,
 * too few blocks, damage in enemy territory, AIDead, being sustained by repairs, fleeing combat
 * and OutOfControl. The constructor sets defaults for the first six rule groups. The fleeing and
 * OutOfControl members take theirs from property initialisers, so both start switched off.
 * DeepCopy gives a copy that can be edited without touching the source.
 */
using System;

namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	[Serializable]
	public class ConstructableCleanUpSettings
	{
		public ConstructableCleanUpSettings()
		{
			this.BelowAndSinking = true;
			this.BelowAndSinkingHealthFraction = 0.8f;
			this.BelowAndSinkingAltitude = -10f;
			this.TooDamaged = true;
			this.TooDamagedHealthFraction = 0.55f;
			this.TooFewBlocks = true;
			this.TooFewBlocksCount = 10;
			this.DamagedInEnemyTerritory = true;
			this.DamagedInEnemyTerritorySecondsPerHealthFraction = 600f;
			this.AIDead = true;
			this.SustainedByRepairs = true;
			this.SustainedByRepairsTime = 100f;
		}

		/// <summary>
		/// Copies all sixteen properties. Every one is a bool, int or float, so the copy shares no
		/// state with this instance. A property added later must also be added here, or the copy
		/// keeps its default.
		/// </summary>
		public ConstructableCleanUpSettings DeepCopy()
		{
			return new ConstructableCleanUpSettings
			{
				BelowAndSinking = this.BelowAndSinking,
				BelowAndSinkingAltitude = this.BelowAndSinkingAltitude,
				BelowAndSinkingHealthFraction = this.BelowAndSinkingHealthFraction,
				TooDamaged = this.TooDamaged,
				TooDamagedHealthFraction = this.TooDamagedHealthFraction,
				TooFewBlocks = this.TooFewBlocks,
				TooFewBlocksCount = this.TooFewBlocksCount,
				DamagedInEnemyTerritory = this.DamagedInEnemyTerritory,
				DamagedInEnemyTerritorySecondsPerHealthFraction = this.DamagedInEnemyTerritorySecondsPerHealthFraction,
				AIDead = this.AIDead,
				SustainedByRepairs = this.SustainedByRepairs,
				SustainedByRepairsTime = this.SustainedByRepairsTime,
				FleeingCombat = this.FleeingCombat,
				FleeingCombatRange = this.FleeingCombatRange,
				FleeingCombatTime = this.FleeingCombatTime,
				OutOfControl = this.OutOfControl
			};
		}

		public bool BelowAndSinking { get; set; }

		public float BelowAndSinkingHealthFraction { get; set; }

		public float BelowAndSinkingAltitude { get; set; }

		public bool TooDamaged { get; set; }

		public float TooDamagedHealthFraction { get; set; }

		public bool TooFewBlocks { get; set; }

		public int TooFewBlocksCount { get; set; }

		public bool DamagedInEnemyTerritory { get; set; }

		public float DamagedInEnemyTerritorySecondsPerHealthFraction { get; set; }

		public bool AIDead { get; set; }

		public bool SustainedByRepairs { get; set; }

		public float SustainedByRepairsTime { get; set; }

		public bool FleeingCombat { get; set; } = false;

		public float FleeingCombatRange { get; set; } = 4500f;

		public float FleeingCombatTime { get; set; } = 20f;

		public bool OutOfControl { get; set; } = false;
	}
}
