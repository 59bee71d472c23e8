// Replacement for the framework's PlacementPool, written from its callers: it keeps the scale it
// is given and draws nothing.
using UnityEngine;

namespace SeltaVel.Effects.Pools.Placements
{
	/// <summary>
	/// The arrows and plates build mode shows around the block being placed. Nothing is drawn here;
	/// the pool keeps the scale the indicators are shown at.
	/// </summary>
	public class PlacementPool
	{
		public float Scale { get; private set; } = 1f;

		public void ActivateHere(Vector3 position, Quaternion rotation, Vector3 localOffset, Quaternion localRotation, PlacementIndicatorType type, PlacementIndicatorColor color)
		{
		}

		public void ShrinkAll()
		{
			Scale = 0f;
		}

		public void FullSizeAll(float scale)
		{
			Scale = scale;
		}
	}
}
