// Replacement for the framework's ObservationState, written from its callers.

namespace SeltaVel.Ai.ConstructableSpecific
{
	/// <summary>
	/// How much of a construct is known.
	/// </summary>
	public enum ObservationState
	{
		Full
	}
}
