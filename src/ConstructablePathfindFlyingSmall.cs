/*
 * Runs an A*-style search over a construct's local block grid as a thread-pool job, handling one
 * queued request at a time. Each Perform either continues the current search or selects the next
 * request and seeds the open list with its start cell. Iterate expands the cheapest open node to
 * its six neighbours, skipping closed cells and blocks that are not pathfindable. The completion
 * object tracks the goal or best node and decides when a frame's share of work is done. End walks
 * the parent chain into the request's node manager and releases the request.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All.Paths;
using SeltaVel.Pathfinding.Internal;
using SeltaVel.Pathfinding.Requests;
using UnityEngine;

public class ConstructablePathfindFlyingSmall : IThreadTask
{
	/// <summary>
	/// The per-cell heuristic weight (12) is larger than the step cost (10), so the estimate can
	/// exceed the true remaining cost. This pushes the search toward the target rather than
	/// guaranteeing a shortest path.
	/// </summary>
	private readonly int _heuristicCost = 12;
	private readonly int _cost = 10;

	private bool _running;

	private IPathfindCompletion<ConstructableNode> _completion = new PathfindCompletion<ConstructableNode, int>(1000, 50);

	private NodesAndStatusArray3d<ConstructableNode> _status = new NodesAndStatusArray3d<ConstructableNode>();

	private static ConstructablePathfindFlyingSmall _instance = null;

	private OpenNodeList<ConstructableNode, int> _open = new OpenNodeList<ConstructableNode, int>();

	private ReallySimpleConcurrentPool<ConstructableNode> _nodePool =
		new ReallySimpleConcurrentPool<ConstructableNode>(6000, () => new ConstructableNode());

	public virtual bool HasToBeFinishedAtTheEndOfThePhase
	{
		get { return false; }
	}

	public virtual bool HasToBeFinishedAtTheEndOfTheFrame
	{
		get { return false; }
	}

	public static ConstructablePathfindFlyingSmall Instance
	{
		// Created on first access. Its constructor hooks scene-change and update-phase events, so
		// those hooks exist only once Instance has been read.
		get { return _instance ?? (_instance = new ConstructablePathfindFlyingSmall()); }
	}

	private ConstructablePathfindFlyingSmall()
	{
		GameEvents.SceneChange.RegWithEvent(OnSceneChanged);
		GameEvents.PoolUpdate.Phases[2].AddJob(this);
	}

	public void OnSceneChanged()
	{
		_requestPool.Clear();
	}

	private PathfindingRequestPool<RegisteredInterest> _requestPool { get; } =
		new PathfindingRequestPool<RegisteredInterest>();

	/// <summary>
	/// Each call does one thing: it continues a running search, or it starts a new one. Starting
	/// only seeds the start cell; the first expansion happens on the next Perform.
	/// </summary>
	public void Perform(ITimeStep dt)
	{
		if (_running)
		{
			Run();
		}
		else
		{
			var selectNew = _requestPool.SelectNew();
			if (selectNew)
			{
				StartPathfinding();
			}
		}
	}

	public void AddRequest(RegisteredInterest request)
	{
		_requestPool.Add(request);
	}

	/// <summary>
	/// If the request's construct is missing or destroyed, the request is released and false is
	/// returned. Otherwise the completion tracker, open list and status grid are reset for a new
	/// search, and start cell A is opened with zero cost.
	/// </summary>
	public bool StartPathfinding()
	{
		if (_requestPool.CopyOfCurrent.C == null || _requestPool.CopyOfCurrent.C.Destroyed)
		{
			Abort();
			return false;
		}
		_running = true;

		_completion.Reset();
		_open.Reset();
		_status.Next();

		var v = _requestPool.CopyOfCurrent.A;
		AddOpen(v.x, v.y, v.z, Heuristic(v.x, v.y, v.z));

		return true;
	}

	private void Abort()
	{
		_running = false;
		_requestPool.Finished();
	}

	/// <summary>
	/// The loop ends early when the completion object says this frame's work is done; returning
	/// there leaves _running true so the next Perform resumes. Otherwise it runs until the status
	/// stops being Running, and the chosen node, whether the goal or the best found, is passed to
	/// End with a flag for a real finish.
	/// </summary>
	public void Run()
	{
		var c = _requestPool.CopyOfCurrent.C;

		if (c == null || c.Destroyed)
		{
			Abort();
		}
		else
		{
			while (_completion.Iterate())
			{
				if (_completion.EnoughForOneFrame())
				{
					return;
				}

				Iterate();

				if (_completion.GetStatus() != PathfindCompletionStatus.Running)
				{
					break;
				}
			}

			var node = _completion.NodeToUse();

			var completed = _completion.GetStatus() == PathfindCompletionStatus.Finished;

			End(node, completed);
		}
	}

	/// <summary>
	/// A neighbour with no block, or with a pathfindable block, can be walked. An open neighbour is
	/// only replaced when the route through m is cheaper. Example: existing cost 50 and m cost 30
	/// give 30 + 10 = 40 &lt; 50, so the old node is removed and re-added with m as parent.
	/// </summary>
	public void Iterate()
	{
		int x, z;
		int y;

		var c = _requestPool.CopyOfCurrent.C;

		ConstructableNode m;
		if (_open.PopBest(out m))
		{
			for (var i = 0; i < Aux.SixDirections.Length; i++)
			{
				x = m.X + Aux.SixDirections[i].x;
				y = m.Y + Aux.SixDirections[i].y;
				z = m.Z + Aux.SixDirections[i].z;

				var nodeStatus = _status.GetStatus(x, y, z);

				if (nodeStatus == NodeStatus.Closed) continue;

				var blockViaLocalPosition = c.AllBasicsRestricted.GetBlockViaLocalPosition(x, y, z);

				// A missing block makes the test false, so empty cells are kept.
				if (blockViaLocalPosition && !blockViaLocalPosition.IsPathfindable()) continue;

				var addH = Heuristic(x, y, z);

				if (nodeStatus == NodeStatus.Open)
				{
					var node = _status.GetNode(x, y, z);

					if (node.TotalCostSoFar > m.TotalCostSoFar + _cost)
					{
						_open.RemoveNode(node);

						AddOpen(x, y, z, _cost, addH, m);
					}
				}
				else
				{
					AddOpen(x, y, z, _cost, addH, m);
				}
			}

			// m is closed only after all six neighbours have been handled, so it is never expanded
			// again.
			AddClosed(m);
		}

		// An empty open list means every reachable cell was expanded without reaching the goal.
		if (_open.Count == 0)
		{
			_completion.NoSolutionFound();
		}
	}

	/// <summary>
	/// Old nodes are cleared first. The parent chain is walked from the last node back to the
	/// start, so nodes are added in reverse order before ReverseAndFinalise. Resetting _running
	/// lets the next Perform select a new request.
	/// </summary>
	public void End(ConstructableNode lastNode, bool completed)
	{
		var nodes = _requestPool.CopyOfCurrent.NodeManager;
		
		nodes.ClearNodes();

		for (; lastNode != null; lastNode = lastNode.Parent)
		{
			nodes.AddNode(lastNode.ToExternal());
		}

		nodes.ReverseAndFinalise(_requestPool.CopyOfCurrent, completed);

		_requestPool.Finished();

		_running = false;
	}

	public void AddOpen(int x, int y, int z, float cost, float H, ConstructableNode parent)
	{
		var m = _nodePool.Acquire();

		m.Setup(x, y, z, cost, H, parent);

		_open.AddNewOpenNode(m);

		_status.SetOpen(x, y, z, m);

		AssessClosure(m);
	}

	/// <summary>
	/// Uses the unweighted Manhattan distance to B, so zero means the node is on the target cell.
	/// Every new node is also offered to RootOutBestNode with this distance.
	/// </summary>
	public void AssessClosure(ConstructableNode m)
	{
		var ourTarget = _requestPool.CopyOfCurrent.B;

		var heuristic = Mathf.Abs(m.X - ourTarget.x) +
		                Mathf.Abs(m.Y - ourTarget.y) +
						Mathf.Abs(m.Z - ourTarget.z);

		_completion.RootOutBestNode(m, heuristic);

		if (heuristic == 0)
		{
			_completion.GoalAchieved(m);
		}
	}

	public void AddOpen(int x, int y, int z, float H)
	{
		var m = _nodePool.Acquire();

		m.Setup(x, y, z, H);

		_open.AddNewOpenNode(m);
		_status.SetOpen(x, y, z, m);

		AssessClosure(m);
	}

	public void AddClosed(ConstructableNode node)
	{
		_status.SetClosed(node.X, node.Y, node.Z);
	}

	/// <summary>
	/// Example: target (5, 0, 2) from (2, 0, 0) gives (3 + 0 + 2) × 12 = 60.
	/// </summary>
	public float Heuristic(int x, int y, int z)
	{
		var ourTarget = _requestPool.CopyOfCurrent.B;

		return (Mathf.Abs(ourTarget.x - x) + Mathf.Abs(ourTarget.y - y) + Mathf.Abs(ourTarget.z - z)) * _heuristicCost;
	}
}
