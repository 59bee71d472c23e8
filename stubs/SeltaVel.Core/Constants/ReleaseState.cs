// Replacement for the framework's ReleaseState, written from its callers.

namespace SeltaVel.Core.Constants
{
	/// <summary>
	/// How far a labelled feature is released (see FeatureRelease).
	/// </summary>
	public enum ReleaseState
	{
		Released,
		WorkInProgress,
		NotReleased
	}
}
