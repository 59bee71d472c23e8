// Replacement for the framework's PathfindCompletion, written from its callers.
using System;
using SeltaVel.Pathfinding.Internal;
using SeltaVel.Pathfinding.Nodes;

namespace SeltaVel.Pathfinding.Requests
{
	/// <summary>
	/// Limits a search to a number of iterations in all and a number each frame. It ends Finished
	/// when the goal is reached, and with a partial path (to the node nearest the goal) when the
	/// iterations run out or no solution is left.
	/// </summary>
	public class PathfindCompletion<TNode, TCost> : IPathfindCompletion<TNode> where TNode : class, IPathfindNodeCosts<TCost> where TCost : IComparable<TCost>
	{
		private readonly int _maximumIterations;
		private readonly int _iterationsPerFrame;
		private int _iterations;
		private int _iterationsThisFrame;
		private PathfindCompletionStatus _status;
		private TNode _goal;
		private TNode _best;
		private float _bestHeuristic;

		public PathfindCompletion(int maximumIterations, int iterationsPerFrame)
		{
			_maximumIterations = maximumIterations;
			_iterationsPerFrame = iterationsPerFrame;
			Reset();
		}

		public void Reset()
		{
			_iterations = 0;
			_iterationsThisFrame = 0;
			_status = PathfindCompletionStatus.Running;
			_goal = null;
			_best = null;
			_bestHeuristic = float.MaxValue;
		}

		public bool Iterate()
		{
			if (_status != PathfindCompletionStatus.Running)
			{
				return false;
			}
			if (_iterations >= _maximumIterations)
			{
				_status = PathfindCompletionStatus.SuccessPartialPath;
				return false;
			}
			_iterations++;
			_iterationsThisFrame++;
			return true;
		}

		public bool EnoughForOneFrame()
		{
			if (_iterationsThisFrame > _iterationsPerFrame)
			{
				_iterationsThisFrame = 0;
				return true;
			}
			return false;
		}

		public PathfindCompletionStatus GetStatus()
		{
			return _status;
		}

		public TNode NodeToUse()
		{
			return _goal ?? _best;
		}

		public void RootOutBestNode(TNode node, float heuristic)
		{
			if (heuristic < _bestHeuristic)
			{
				_bestHeuristic = heuristic;
				_best = node;
			}
		}

		public void GoalAchieved(TNode node)
		{
			_goal = node;
			_status = PathfindCompletionStatus.Finished;
		}

		public void NoSolutionFound()
		{
			if (_status == PathfindCompletionStatus.Running)
			{
				_status = PathfindCompletionStatus.SuccessPartialPath;
			}
		}
	}
}
