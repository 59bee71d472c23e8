// Replacement for the framework's RoutineUsage, written from its callers.

namespace SeltaVel.Ai.Modules
{
	public enum RoutineUsage
	{
		AllAi,
		Vehicles
	}
}
