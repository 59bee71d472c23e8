// Replacement for the framework's LaserPulseSpecification, written from its callers.
using UnityEngine;

namespace SeltaVel.Effects.Pools.Lasers
{
	/// <summary>
	/// One laser pulse to show: from where to where, its width, colour and fade time.
	/// </summary>
	public class LaserPulseSpecification
	{
		public LaserPulseSpecification(Vector3 start, Vector3 end)
		{
			Start = start;
			End = end;
		}

		public Vector3 Start { get; set; }

		public Vector3 End { get; set; }

		public float StartingWidth { get; set; } = 1f;

		public float FadeTime { get; set; } = 0.2f;

		public Color Color { get; set; } = Color.red;
	}
}
