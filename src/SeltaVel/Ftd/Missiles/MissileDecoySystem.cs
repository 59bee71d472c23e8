using System.Collections.Generic;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Components;

namespace SeltaVel.Ftd.Missiles
{
	/// <summary>
	/// The decoys of one missile: each physics step it sums the heat, radar and sonar signals of
	/// its active decoy parts into Signals, which seekers find among the universal targets.
	/// </summary>
	public class MissileDecoySystem
	{
		private readonly List<MissileDecoy> _decoys = new List<MissileDecoy>();

		public MissileDecoySignals Signals { get; }

		public MissileDecoySystem(Missile missile)
		{
			foreach (MissileComponent component in missile.Blueprint.Components)
			{
				if (component is MissileDecoy decoy)
				{
					_decoys.Add(decoy);
				}
			}
			Signals = new MissileDecoySignals(missile);
			Objects.Instance.UniversalTargets.Add(Signals);
		}

		public static bool HasDecoys(Missile missile)
		{
			return missile.Blueprint.Components.Exists((MissileComponent I) => I is MissileDecoy);
		}

		/// <summary>
		/// Takes the decoy signals out of the universal targets when the missile goes.
		/// </summary>
		public void Destroy()
		{
			Objects.Instance.UniversalTargets.Remove(Signals);
		}

		public void CalculateSignalStrengths()
		{
			Signals.HeatSignalStrength = 0f;
			Signals.RadarSignalStrength = 0f;
			Signals.SonarSignalStrength = 0f;
			foreach (MissileDecoy decoy in _decoys)
			{
				if (!decoy.IsActive())
				{
					continue;
				}
				switch (decoy.SignalType)
				{
					case enumSignalType.Heat:
						Signals.HeatSignalStrength += decoy.SignalStrength;
						break;
					case enumSignalType.Radar:
						Signals.RadarSignalStrength += decoy.SignalStrength;
						break;
					case enumSignalType.Sonar:
						Signals.SonarSignalStrength += decoy.SignalStrength;
						break;
				}
			}
		}
	}
}
