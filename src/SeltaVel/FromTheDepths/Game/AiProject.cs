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

		/// <summary>Throws the current AI state away.</summary>
		public void DumpAiState()
		{
			ExecutionManager = null;
		}
	}
}
