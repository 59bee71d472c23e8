// Replacement for the framework's MessageType, written from its callers.

namespace SeltaVel.Ai.Modules
{
	public enum MessageType
	{
		islandAvoidanceAltitude,
		minOceanAltitude,
		maxAltitude,
		combatAltitude,
		B
	}
}
