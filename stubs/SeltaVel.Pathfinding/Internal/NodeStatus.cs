// Replacement for the framework's NodeStatus, written from its callers.

namespace SeltaVel.Pathfinding.Internal
{
	public enum NodeStatus
	{
		Open,
		Closed
	}
}
