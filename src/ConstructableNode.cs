/*
 * A pathfinding grid node that holds a cell position, a link to its parent and integer path costs.
 * Nodes are pooled, so Setup resets every field on reuse. ToExternal copies the position into a
 * small result object.
 */
using SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All.Paths;
using SeltaVel.Pathfinding.Nodes;

public class ConstructableNode : IPathfindNodeCosts<int>, IReallySimpleRecycle
{
	public int X;
	public int Y;
	public int Z;

	public ConstructableNode Parent;
	public int TotalCostSoFar { get; private set; }

	public int Heuristic { get; private set; }

	public int TotalEstimateToComplete { get; private set; }

	public int StepsInChain { get; private set; }

	/// <summary>
	/// Costs build on the parent's costs and are cut down to int, so the parent must not be null.
	/// Example: parent cost 20, step cost 10 and H 36 give TotalCostSoFar 30,
	/// TotalEstimateToComplete 66 and a StepsInChain one more than the parent's.
	/// </summary>
	public void Setup(int X, int Y, int Z, float cost, float H, ConstructableNode parent)
	{
		Parent = parent;

		this.X = X;
		this.Y = Y;
		this.Z = Z;

		TotalCostSoFar = (int) (parent.TotalCostSoFar + cost);
		Heuristic = (int) H;

		TotalEstimateToComplete = TotalCostSoFar + Heuristic;

		StepsInChain = parent.StepsInChain + 1;
	}

	/// <summary>
	/// Start-node overload: there is no parent, the cost so far is zero, and the estimate is just
	/// the heuristic.
	/// </summary>
	public void Setup(int X, int Y, int Z, float H)
	{
		Parent = null;

		this.X = X;
		this.Y = Y;
		this.Z = Z;

		TotalCostSoFar = 0;
		Heuristic = (int) H;

		TotalEstimateToComplete = (int) H;

		StepsInChain = 0;
	}

	/// <summary>
	/// Dropping the parent reference stops a pooled node from keeping the previous search's chain
	/// reachable.
	/// </summary>
	public void Recycle(bool calledProperly = true)
	{
		Parent = null;
	}

	public ConstructableNodeExternal ToExternal()
	{
		return new ConstructableNodeExternal(new Vector3i(X, Y, Z));
	}
}

public class ConstructableNodeExternal
{
	public ConstructableNodeExternal(Vector3i localPosition)
	{
		LocalPosition = localPosition;
	}

	public Vector3i LocalPosition { get; set; }

	/// <summary>
	/// Maps the stored local grid cell to a world position through the given construct.
	/// </summary>
	public UnityEngine.Vector3 ToGameWorld(AllConstruct C)
	{
		return C.SafeLocalToGlobal((UnityEngine.Vector3) LocalPosition);
	}
}
