// Replacement for the framework's TeamRelationship, written from its callers.

namespace SeltaVel.Ai.ConstructableSpecific
{
	/// <summary>
	/// How a team stands towards another.
	/// </summary>
	public enum TeamRelationship
	{
		Friendly,
		Hostile,
		Neutral
	}
}
