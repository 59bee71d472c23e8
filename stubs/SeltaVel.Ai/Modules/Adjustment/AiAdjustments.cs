// Replacement for the framework's AI altitude adjustments, written from the callers of AiMasterPack.Adjustments.
using System.Text;
using SeltaVel.Ai.Interfaces;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Adjustment
{
	/// <summary>
	/// The adjustments an AI makes to where its behaviour wants to go: the weighted points are
	/// averaged, then the height is kept above land and water (looking ahead by the terrain
	/// prediction time) and below the maximum altitude. With AltReferenceType Air or
	/// PhysicalWorldAboveWater the height is left as it was asked.
	/// </summary>
	public class AiAdjustments : PrototypeSystem, IAdjustment
	{
		public AiAdjustments() : base(0u)
		{
		}

		public Var<AltRefType> AltReferenceType { get; } = new Var<AltRefType>(AltRefType.Sea);

		/// <summary>How far ahead (seconds) the terrain under the path is looked at.</summary>
		public Var<float> TerrainPredictionTime { get; } = new Var<float>(5f);

		public Var<float> MinimumAltitudeAboveWater { get; } = new Var<float>(0f);

		public Var<float> MinimumAltitudeAboveLand { get; } = new Var<float>(0f);

		public Var<float> MaximumAltitude { get; } = new Var<float>(10000f);

		/// <summary>How deep (metres) the water must be for a ship to go there.</summary>
		public Var<float> WaterDepthRequired { get; } = new Var<float>(0f);

		/// <summary>How high (metres) the land must be for a land vehicle to go there.</summary>
		public Var<float> LandHeightRequired { get; } = new Var<float>(0f);

		public Var<float> TurningCircle { get; } = new Var<float>(0f);

		public VarBool DisableReverse { get; } = new VarBool(false);

		/// <summary>What the adjustments last did.</summary>
		public StringBuilder Messenger { get; } = new StringBuilder();

		/// <summary>The platform whose surroundings are looked at; set by the AI that holds these.</summary>
		public IPlatformInterface Platform { get; set; }

		/// <summary>
		/// Takes every setting the pack gives (a null one is left as it is).
		/// </summary>
		public void Migrate(MigratePack pack)
		{
			if (pack == null)
			{
				return;
			}
			AltReferenceType.Us = pack.Reference;
			if (pack.MinimumAltitudeAboveLand.HasValue)
			{
				MinimumAltitudeAboveLand.Us = pack.MinimumAltitudeAboveLand.Value;
			}
			if (pack.MinimumAltitudeAboveWater.HasValue)
			{
				MinimumAltitudeAboveWater.Us = pack.MinimumAltitudeAboveWater.Value;
			}
			if (pack.MaximumAltitude.HasValue)
			{
				MaximumAltitude.Us = pack.MaximumAltitude.Value;
			}
			if (pack.TurningCircle.HasValue)
			{
				TurningCircle.Us = pack.TurningCircle.Value;
			}
			if (pack.DisableReverse.HasValue)
			{
				DisableReverse.Us = pack.DisableReverse.Value;
			}
			if (pack.HeightOfLand.HasValue)
			{
				LandHeightRequired.Us = pack.HeightOfLand.Value;
			}
			if (pack.DepthOfWater.HasValue)
			{
				WaterDepthRequired.Us = pack.DepthOfWater.Value;
			}
		}

		/// <summary>
		/// The altitude settings an action block can send.
		/// </summary>
		public void ExternalMessage(MessageType type, float value)
		{
			switch (type)
			{
				case MessageType.islandAvoidanceAltitude:
					MinimumAltitudeAboveLand.Us = value;
					break;
				case MessageType.minOceanAltitude:
					MinimumAltitudeAboveWater.Us = value;
					break;
				case MessageType.maxAltitude:
					MaximumAltitude.Us = value;
					break;
			}
		}

		public Vector3 Adjust(SteerPoint point, object context, PointWeight[] weights)
		{
			Vector3 sum = Vector3.zero;
			float totalWeight = 0f;
			if (weights != null)
			{
				foreach (PointWeight weight in weights)
				{
					if (weight == null || weight.Weight <= 0f)
					{
						continue;
					}
					sum += weight.Point * weight.Weight;
					totalWeight += weight.Weight;
				}
			}
			Vector3 goal = totalWeight > 0f ? sum / totalWeight : (point != null ? point.OurPos : Vector3.zero);
			Messenger.Length = 0;
			AltRefType reference = AltReferenceType.Us;
			if (Platform == null || reference == AltRefType.Air || reference == AltRefType.PhysicalWorldAboveWater)
			{
				return goal;
			}
			Vector3 ahead = goal;
			if (point != null && Platform.iVelocities != null)
			{
				ahead = point.OurPos + Platform.iVelocities.VelocityVector * TerrainPredictionTime.Us;
			}
			float water = Platform.GetWaterLevel(goal);
			float terrain = Mathf.Max(Platform.GetTerrainAltitude(goal), Platform.GetTerrainAltitude(ahead));
			float lowest = terrain > water ? terrain + MinimumAltitudeAboveLand.Us : water + MinimumAltitudeAboveWater.Us;
			if (goal.y < lowest)
			{
				goal.y = lowest;
				Messenger.AppendFormat("Raised to {0:0}m to keep clear of the {1}", lowest, terrain > water ? "land" : "water");
			}
			if (goal.y > MaximumAltitude.Us)
			{
				goal.y = MaximumAltitude.Us;
				Messenger.AppendFormat("Held at the maximum altitude of {0:0}m", MaximumAltitude.Us);
			}
			return goal;
		}
	}
}
