// Stand-in for the framework's strategic AI (ExecutionManager), written from its callers: it keeps the world and state it is given, and its planning (workers, jobs, path finding, move orders), which is not in the tree, does nothing: a run returns no orders.
using System;
using SeltaVel.StrategicAi.Orders;
using SeltaVel.StrategicAi.Storage;
using SeltaVel.StrategicAi.Teams;
using SeltaVel.StrategicAi.Tiles;

namespace SeltaVel.StrategicAi
{
	/// <summary>
	/// The strategic AI's whole state: the world, the teams, their workers and builders, the
	/// difficulty, and the time each step of the last run took. It is saved and loaded with the
	/// campaign through Newtonsoft.Json. The one made or loaded last is the running one.
	/// </summary>
	public class ExecutionManager
	{
		public ExecutionManager()
		{
			RunningInstance = this;
		}

		public static ExecutionManager RunningInstance { get; private set; }

		/// <summary>The game version the state was saved with.</summary>
		public Version SavedVersion { get; set; }

		public World World { get; set; }

		public TeamStore Teams { get; set; } = new TeamStore();

		public AllWorkerStore AllWorkers { get; set; } = new AllWorkerStore();

		public AllBuildersStore AllBuilders { get; set; } = new AllBuildersStore();

		public float DifficultySetting { get; set; } = 1f;

		/// <summary>True while no run of the AI is in progress, so the state may be saved.</summary>
		public bool IsFinished { get; private set; } = true;

		public double ProcessNewlyBuildWorkers { get; set; }

		public double UpdateAndCreateJobsTime { get; set; }

		public double AssignWorkersTime { get; set; }

		public double ProcessSubscribersChangesTime { get; set; }

		public double RubJobUpdatesTime { get; set; }

		public double DoBuildingTime { get; set; }

		public double GenerateMoveOrdersTime { get; set; }

		public long PathfindingIterateTicks { get; set; }

		public double PathfindingIterateTime { get; set; }

		public int PathfindingIterations { get; set; }

		public double UpdateMovementModuleTime { get; set; }

		public World GetWorld()
		{
			return World;
		}

		public void SetWorld(World world)
		{
			World = world;
		}

		/// <summary>One run of the AI over the world it keeps. The framework's planning is not in the tree, so it plans nothing and returns no orders.</summary>
		public AiExecutionReturn Execute()
		{
			IsFinished = false;
			AiExecutionReturn orders = new AiExecutionReturn();
			IsFinished = true;
			return orders;
		}

		/// <summary>Stamps the state with the running game's version before it is written.</summary>
		public void PreSave()
		{
			SavedVersion = SeltaVel.Core.Constants.Get.Game.GetAsVersionObject();
		}
	}
}
