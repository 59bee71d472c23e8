// Replacement for the framework's AiDisplayOptions, written from its callers.

namespace SeltaVel.Ai.Modules.Behaviour
{
	/// <summary>
	/// What an AI routine should draw about what it is doing.
	/// </summary>
	public class AiDisplayOptions
	{
		public bool ShowSteerPoint { get; set; }

		public bool ShowTarget { get; set; }
	}
}
