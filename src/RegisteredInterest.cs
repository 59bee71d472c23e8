/*
 * A pathfinding request for one construct. A is the start cell and B the goal cell, both in the
 * construct's local grid, and results go to NodeManager. Update refreshes both ends, and DeepCopy
 * makes a new request with the same references and copied A and B.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All.Paths;
using SeltaVel.Pathfinding.Requests;

public class RegisteredInterest : IPathfindingRequest
{
	public ConstructableNodeManager NodeManager;
	public IMainConstructBlock C;
	public Vector3i A;
	public Vector3i B;

	public RegisteredInterest(object T, ConstructableNodeManager nodeManager, IMainConstructBlock construct)
	{
		UniqueObject = T;
		NodeManager = nodeManager;
		C = construct;
	}

	public object UniqueObject { get; private set; }

	public IPathfindingRequest DeepCopy()
	{
		return new RegisteredInterest(UniqueObject, NodeManager, C)
		{
			A = A,
			B = B
		};
	}

	/// <inheritdoc />
	public void CalculateNodes()
	{
	}

	/// <summary>
	/// If the target block is on this construct, the goal is a free cell next to it, or the block's
	/// own cell when none is free. A target elsewhere is turned into a local cell from its world
	/// position.
	/// </summary>
	public void Update(Vector3i ourPosition, Block ourTarget)
	{
		A = ourPosition;

		if (ourTarget.GetConstructableOrSubConstructable() == C)
		{
			Vector3i newTargetValue;

			if (FindInteractionLocation(C, ourTarget.LocalPosition, out newTargetValue))
			{
				B = newTargetValue;
			}
			else
			{
				B = ourTarget.LocalPosition;
			}
		}
		else
		{
			B = (Vector3i) C.SafeGlobalToLocal(ourTarget.GameWorldPosition);
		}
	}

	/// <summary>
	/// Checks the neighbours in Aux.SixDirections order and takes the first with no block or a dead
	/// one. When none qualifies it returns false and interactLocation stays zero.
	/// </summary>
	public static bool FindInteractionLocation(IMainConstructBlock C, Vector3i localPosition, out Vector3i interactLocation)
	{
		interactLocation = Vector3i.zero;

		var i = 0;
		var found = false;

		for (i = 0; i < Aux.SixDirections.Length; i++)
		{
			var neighbourPosition = localPosition + Aux.SixDirections[i];
			var neighbour = C.AllBasicsRestricted.GetBlockViaLocalPosition(neighbourPosition);

			if (!neighbour || !neighbour.IsAlive)
			{
				interactLocation = neighbourPosition;
				found = true;
				break;
			}
		}

		return found;
	}

	/// <summary>
	/// Drops the references once the request is finished; A and B are kept.
	/// </summary>
	public void CleanUp()
	{
		C = null;
		UniqueObject = null;
		NodeManager = null;
	}
}
