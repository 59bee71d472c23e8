// Replacement for the framework's IPathfindNodeCosts, written from its callers.

namespace SeltaVel.Pathfinding.Nodes
{
	/// <summary>
	/// The costs of a node of a path search: what it cost to reach, the estimate of what is left,
	/// and their sum.
	/// </summary>
	public interface IPathfindNodeCosts<T>
	{
		T TotalCostSoFar { get; }
		T Heuristic { get; }
		T TotalEstimateToComplete { get; }
		int StepsInChain { get; }
	}
}
