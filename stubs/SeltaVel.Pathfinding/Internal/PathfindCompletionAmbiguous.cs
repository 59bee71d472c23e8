// Replacement for the framework's PathfindCompletionAmbiguous, written from its callers.
using System;
using SeltaVel.Pathfinding.Nodes;

namespace SeltaVel.Pathfinding.Internal
{
	/// <summary>
	/// Ends a search whose goal may not be reachable exactly. Reaching the goal is a success
	/// (SuccessPartialPath). Past the first iteration limit, coming within the given fraction of
	/// the start's distance to the goal also counts as a success; past the second limit, or when
	/// no nodes are left, the search is Finished without success. Either way the goal, or the node
	/// that came nearest, is the one to use.
	/// </summary>
	public class PathfindCompletionAmbiguous<TNode, TCost> where TNode : class, IPathfindNodeCosts<TCost> where TCost : IComparable<TCost>
	{
		private readonly int _iterationsBeforeAcceptingNearness;
		private readonly int _maximumIterations;
		private readonly float _nearnessFraction;
		private int _iterations;
		private PathfindCompletionStatus _status;
		private TNode _goal;
		private TNode _best;
		private float _bestDistance;
		private float _startDistance;

		public PathfindCompletionAmbiguous(int iterationsBeforeAcceptingNearness, int maximumIterations, float nearnessFraction)
		{
			_iterationsBeforeAcceptingNearness = iterationsBeforeAcceptingNearness;
			_maximumIterations = maximumIterations;
			_nearnessFraction = nearnessFraction;
			Reset();
		}

		public void Reset()
		{
			_iterations = 0;
			_status = PathfindCompletionStatus.Running;
			_goal = null;
			_best = null;
			_bestDistance = float.MaxValue;
			_startDistance = -1f;
		}

		public bool Iterate()
		{
			if (_status != PathfindCompletionStatus.Running)
			{
				return false;
			}
			_iterations++;
			if (_iterations > _iterationsBeforeAcceptingNearness && _startDistance >= 0f && _bestDistance <= _startDistance * _nearnessFraction)
			{
				_status = PathfindCompletionStatus.SuccessPartialPath;
				return false;
			}
			if (_iterations > _maximumIterations)
			{
				_status = PathfindCompletionStatus.Finished;
				return false;
			}
			return true;
		}

		public PathfindCompletionStatus GetStatus()
		{
			return _status;
		}

		public TNode NodeToUse()
		{
			return _goal ?? _best;
		}

		public void RootOutBestNode(TNode node, float distance)
		{
			if (_startDistance < 0f)
			{
				_startDistance = distance;
			}
			if (distance < _bestDistance)
			{
				_bestDistance = distance;
				_best = node;
			}
		}

		public void GoalAchieved(TNode node)
		{
			_goal = node;
			_status = PathfindCompletionStatus.SuccessPartialPath;
		}

		public void NoSolutionFound()
		{
			if (_status == PathfindCompletionStatus.Running)
			{
				_status = PathfindCompletionStatus.Finished;
			}
		}
	}
}
