// Replacement for the framework's water level CalculationParameters (the waves, and where the construct is in which frame), written from its callers.
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;

namespace SeltaVel.Core.SeaSurface
{
	public class CalculationParameters
	{
		public CalculationParameters(WaveSettings waves, Vector3 position, Quaternion rotation, UniversalFrame frame)
		{
			Waves = waves;
			Position = position;
			Rotation = rotation;
			Frame = frame;
		}

		public WaveSettings Waves { get; }

		/// <summary>The construct's position in the frame.</summary>
		public Vector3 Position { get; }

		public Quaternion Rotation { get; }

		public UniversalFrame Frame { get; }
	}
}
