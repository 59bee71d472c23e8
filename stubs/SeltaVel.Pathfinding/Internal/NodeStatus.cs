// Replacement for the framework's NodeStatus, written from its callers.

namespace SeltaVel.Pathfinding.Internal
{
	/// <summary>
	/// Where a grid cell stands in a search: not reached yet, waiting to be expanded, or done.
	/// </summary>
	public enum NodeStatus
	{
		Unvisited,
		Open,
		Closed
	}
}
