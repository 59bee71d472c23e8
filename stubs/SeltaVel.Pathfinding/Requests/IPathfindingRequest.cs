// Replacement for the framework's IPathfindingRequest, written from its callers.

namespace SeltaVel.Pathfinding.Requests
{
	/// <summary>
	/// A request for a path. UniqueObject says who asked: a newer request from the same asker
	/// replaces the older one. A search works on a deep copy, so the asker may go on changing its
	/// request meanwhile.
	/// </summary>
	public interface IPathfindingRequest
	{
		object UniqueObject { get; }

		IPathfindingRequest DeepCopy();
	}
}
