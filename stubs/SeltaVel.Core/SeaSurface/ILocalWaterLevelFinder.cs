// Replacement for the framework's ILocalWaterLevelFinder (the height of the water surface under points of a construct, by their local positions), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.SeaSurface
{
	public interface ILocalWaterLevelFinder
	{
		/// <summary>Set by the construct from a coarse test of its bounding box against the sea.</summary>
		bool IsPossiblyInWater { get; set; }

		/// <summary>How many cells along x and z share one water level sample (1 for every cell).</summary>
		int DownsamplingFactor { get; }

		/// <summary>The world height of the water surface under the local position.</summary>
		float GetWaterLevel(Vector3 localPosition);

		/// <summary>The world height of the water surface under the local column (x, z).</summary>
		float GetWaterLevel(float localX, float localZ);
	}
}
