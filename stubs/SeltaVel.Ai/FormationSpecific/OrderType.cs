// Replacement for the framework's OrderType, written from its callers.

namespace SeltaVel.Ai.FormationSpecific
{
	/// <summary>
	/// Where an AI takes its orders from.
	/// </summary>
	public enum OrderType
	{
		FormationLeader,
		ConstructMoveability,
		Origin,
		None
	}
}
