// Replacement for the framework's ITutorialSnippet (one step of a tutorial as its viewer sees it), written from its callers.
using SeltaVel.Core.Types;

namespace SeltaVel.Core.LearningFrameworks
{
	public interface ITutorialSnippet
	{
		string Text { get; }

		string CompletedText { get; }

		/// <summary>True for a step that only informs and asks nothing of the player.</summary>
		bool IsJustInfo { get; }

		bool IsCompleted { get; }

		/// <summary>Block position on the construct of interest to mark, if any.</summary>
		Vector3i? MarkerPosition { get; }

		/// <summary>Name of an animated picture shown with the step, or "".</summary>
		string GifIdentifier { get; }

		VoiceOver VoiceOver { get; }

		/// <summary>Starts the step if it has not started, and marks it completed once its condition holds. True when it completes now.</summary>
		bool AssessCompletion();
	}
}
