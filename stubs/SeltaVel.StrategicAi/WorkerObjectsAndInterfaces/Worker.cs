// Replacement for the framework's Worker, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.StrategicAi.Combat;
using SeltaVel.StrategicAi.Teams;

namespace SeltaVel.StrategicAi.WorkerObjectsAndInterfaces
{
	/// <summary>
	/// A unit (a fleet) of a team as the strategic AI sees it: what it can do, where it is and
	/// where it is going. The game refreshes it before each run of the AI.
	/// </summary>
	public class Worker
	{
		public Worker(ObjectId id, Team team)
		{
			Id = id;
			Team = team;
		}

		public ObjectId Id { get; set; }

		public Team Team { get; set; }

		public string Name { get; set; }

		public WorkerType WorkerType { get; set; }

		public TravelModes TravelModes { get; set; }

		public CampaignObjectiveUsage CampaignObjectiveUsage { get; set; }

		public Vector3d Position { get; set; }

		public bool OnWater { get; set; }

		public bool IsHq { get; set; }

		public bool Blockaded { get; set; }

		public float BlockadingRange { get; set; }

		public float Harvesting { get; set; }

		public float Repairing { get; set; }

		public float VsSlowAndLow { get; set; }

		public float VsFastAndHigh { get; set; }

		public float SlowAndLowDefense { get; set; }

		public float FastAndHighDefense { get; set; }

		public float MaxFlightAltitude { get; set; }

		public float TopSpeed { get; set; }

		public double CargoCapacityMaterial { get; set; }

		public double MaterialProcurement { get; set; }

		public double Material { get; set; }

		public double MaterialCostPerMeterTravelled { get; set; }

		public double Damage { get; set; }

		public double MaterialCost { get; set; }

		public MovementModule MovementModule { get; set; } = new MovementModule();

		public List<ICombatForce> CombatForces { get; set; } = new List<ICombatForce>();

		/// <summary>The job the AI has given the worker, or null when it has none.</summary>
		public object CurrentJob { get; set; }

		/// <summary>Set when the game refreshed the worker this round; workers not refreshed are dropped.</summary>
		public bool Updated { get; set; }
	}
}
