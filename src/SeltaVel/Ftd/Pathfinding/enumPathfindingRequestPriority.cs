/*
 * Three request priorities, valued 0 to 2; JoinQueue is the default.
 */
namespace SeltaVel.Ftd.Pathfinding
{
	public enum enumPathfindingRequestPriority
	{
		JoinQueue,
		PushIntoQueue,
		FlushAndRun
	}
}
