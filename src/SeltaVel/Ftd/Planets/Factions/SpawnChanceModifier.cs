/*
 * Scales a base spawn chance by the instance's strength weighting, and turns design difficulty
 * into a desired kill-to-death ratio.
 */
using SeltaVel.Ftd.Planets.Instances;

namespace SeltaVel.Ftd.Planets.Factions
{
	public static class SpawnChanceModifier
	{
		public static float GetSpawnChance( float spawnChance, float firepowerToMaterialRatio, float desiredKillToDeath )
		{
			return InstanceSpecification.i.Progression.StrengthAssessment.WeightSpawnChance( firepowerToMaterialRatio * 1000, desiredKillToDeath ) * spawnChance;
		}

		public static float DesignDifficultyToKillToDeath( float designDifficulty )
		{
			// Difficulty 1 gives 7.0, and difficulty 3 gives 1.0.
			return 10.0f - designDifficulty * 3.0f;
		}

	}
}
