// Replacement for the framework's BuildableItemSpec, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.StrategicAi.Combat;

namespace SeltaVel.StrategicAi.WorkerObjectsAndInterfaces
{
	/// <summary>
	/// A design a team can build, with what it costs and what it would add to the team.
	/// </summary>
	public class BuildableItemSpec
	{
		public BuildableItemSpec(FactionObjectId designId)
		{
			DesignId = designId;
		}

		public FactionObjectId DesignId { get; set; }

		public ObjectId CorporationId { get; set; }

		public string Name { get; set; }

		/// <summary>True until the game has refreshed the spec once after it was loaded.</summary>
		public bool JustLoaded { get; set; }

		public bool StillNeeded { get; set; }

		public bool Buildable { get; set; }

		public float DifficultyWeighting { get; set; }

		public CampaignObjectiveUsage CampaignObjectiveUsage { get; set; }

		public RawAndProcessedResourcePacket ResourceCostPlusResourceProcurementLevels { get; set; }

		public float MaterialCostStructureOnly { get; set; }

		public float Harvesting { get; set; }

		public float Repairing { get; set; }

		public float VsFastAndHigh { get; set; }

		public float VsSlowAndLow { get; set; }

		public float FastAndHighDefense { get; set; }

		public float SlowAndLowDefense { get; set; }

		public double CargoCapacityMaterial { get; set; }

		public double MaterialProcurement { get; set; }

		public double MaterialCostPerMeterTravelled { get; set; }

		public float TopSpeed { get; set; }

		public float MaxFlightAltitude { get; set; }

		public WorkerType WorkerType { get; set; }

		public TravelModes TravelModes { get; set; }

		public List<ICombatForce> CombatForces { get; set; } = new List<ICombatForce>();
	}
}
