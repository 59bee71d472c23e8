using SeltaVel.Ftd.Missiles.Components;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
	/// <summary>
	/// What a missile design's seeker looks for and what its decoys give off, read from its
	/// blueprint's parts.
	/// </summary>
	public class MissileDetection
	{
		private readonly MissileBlueprint _blueprint;

		public MissileDetection(MissileBlueprint blueprint)
		{
			_blueprint = blueprint;
		}

		/// <summary>
		/// The first seeker of the design, or null.
		/// </summary>
		public MissileUniversalSeeker Seeker => _blueprint.Components.Find((MissileComponent I) => I is MissileUniversalSeeker) as MissileUniversalSeeker;

		/// <summary>
		/// The signal the seeker locks onto; null without a seeker.
		/// </summary>
		public enumSignalType? DetectionType => Seeker?.SignalType;

		public float MinDetectionAngle => (Seeker == null) ? 0f : Seeker.MinimumAngleOffNose;

		public float MaxDetectionAngle => (Seeker == null) ? 0f : Seeker.MaximumAngleOffNose;

		public float DetectionThreshold => (Seeker == null) ? 0f : Seeker.BaseSignalStrengthThreshold;

		/// <summary>
		/// A signal processor multiplies the seeker's decoy multipliers by its own (the 3.1.2 change
		/// log: processors reduce decoy strength to 4-40%, i.e. 0.4 times the seeker's 10-100%).
		/// </summary>
		public float MinDecoyStrengthMultiplier => (Seeker == null) ? 1f : (Seeker.MinDecoyStrengthMultiplier * ProcessorMultiplier);

		public float MaxDecoyStrengthMultiplier => (Seeker == null) ? 1f : (Seeker.MaxDecoyStrengthMultiplier * ProcessorMultiplier);

		/// <summary>
		/// Signal strength of all heat, radar and sonar decoys when all are active.
		/// </summary>
		public float HeatSignalStrength => SignalStrength(enumSignalType.Heat);

		public float RadarSignalStrength => SignalStrength(enumSignalType.Radar);

		public float SonarSignalStrength => SignalStrength(enumSignalType.Sonar);

		private float ProcessorMultiplier
		{
			get
			{
				float multiplier = 1f;
				foreach (MissileComponent component in _blueprint.Components)
				{
					if (component is MissileSignalProcessor processor)
					{
						multiplier = Mathf.Min(multiplier, processor.DecoyStrengthMultiplier);
					}
				}
				return multiplier;
			}
		}

		/// <summary>
		/// One multiplier per decoy serial, drawn at random between the minimum and maximum, by
		/// which this missile's seeker scales the strength of decoys of that serial.
		/// </summary>
		public float[] GetDecoyStrengthMultipliers()
		{
			float[] multipliers = new float[MissileConstants.UsefulDecoyCount];
			for (int i = 0; i < multipliers.Length; i++)
			{
				multipliers[i] = Random.Range(MinDecoyStrengthMultiplier, MaxDecoyStrengthMultiplier);
			}
			return multipliers;
		}

		private float SignalStrength(enumSignalType type)
		{
			float strength = 0f;
			foreach (MissileComponent component in _blueprint.Components)
			{
				if (component is MissileDecoy decoy && decoy.SignalType == type)
				{
					strength += decoy.SignalStrength;
				}
			}
			return strength;
		}
	}
}
