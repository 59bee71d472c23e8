// Replacement for the framework's PathfindCompletionStatus, written from its callers.

namespace SeltaVel.Pathfinding.Internal
{
	public enum PathfindCompletionStatus
	{
		Running,
		Finished,
		SuccessPartialPath
	}
}
