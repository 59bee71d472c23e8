using SeltaVel.Ftd.Game.Progression.AiInterface;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.StrategicAi;

namespace SeltaVel.FromTheDepths.Game
{
	/// <summary>
	/// Holds the strategic AI state of the running campaign. The state is saved with the campaign
	/// when set, and dumped when a loaded one cannot be used, so a fresh one is made in its place.
	/// </summary>
	public class AiProject
	{
		public ExecutionManager ExecutionManager { get; set; }

		private readonly ReturnHandler _returnHandler = new ReturnHandler();

		/// <summary>Throws the current AI state away.</summary>
		public void DumpAiState()
		{
			ExecutionManager = null;
		}

		/// <summary>
		/// One run of the AI: a campaign without an AI state (a new one, or one whose saved state was
		/// dumped) gets a fresh state whose world is created from it; the world is then fed the
		/// campaign's current state, the AI is run, and its orders are handed back to the game.
		/// </summary>
		public void Run()
		{
			if (ExecutionManager == null)
			{
				ExecutionManager = new ExecutionManager();
				WorldCreator.CreateWorld(ExecutionManager, InstanceSpecification.i, FactionSpecifications.i, WorldSpecification.i);
			}
			WorldUpdater.UpdateWorld(ExecutionManager, InstanceSpecification.i, FactionSpecifications.i, FleetManager.Instance, WorldSpecification.i, InstanceSpecification.i.MaterialReplenishment);
			_returnHandler.RetrieveFromAiProject(ExecutionManager.Execute());
		}
	}
}
