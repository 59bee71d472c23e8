// Replacement for the framework's RandomPositionOffsets (an offset that wanders smoothly at random over game time), written from its callers.
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Returns.Position_Types
{
	public class RandomPositionOffsets
	{
		/// <summary>How fast the offset wanders: noise units per second of game time.</summary>
		public float Speed = 1f;

		/// <summary>The largest offset along each axis.</summary>
		public float Scale = 1f;

		/// <summary>The offset now: smooth noise in each axis, between -Scale and Scale.</summary>
		public Vector3 GetOffset()
		{
			float t = GameTimer.Instance.TimeCache * Speed;
			return new Vector3(
				(Mathf.PerlinNoise(t, 0.5f) * 2f - 1f) * Scale,
				(Mathf.PerlinNoise(t, 10.5f) * 2f - 1f) * Scale,
				(Mathf.PerlinNoise(t, 20.5f) * 2f - 1f) * Scale);
		}
	}
}
