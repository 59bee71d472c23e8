using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Planets.Map;

namespace SeltaVel.Ftd.Pathfinding
{
	/// <summary>
	/// The path a fleet order follows: the turning points a pathfind gave, from the start to the
	/// end. TheNodeYouJustCompleted is the index of the point last reached and NextNode the one
	/// after it, steered to. The pathfinding thread hands the nodes over and the readers use them
	/// under a lock on this object.
	/// </summary>
	public class MapNodeManager
	{
		private List<MapNode> _nodes = new List<MapNode>();
		private bool _fresh;

		/// <summary>Index of the node last reached; -1 when none has been reached.</summary>
		public int TheNodeYouJustCompleted { get; set; } = -1;

		/// <summary>True when the path reaches the goal; false when it only comes as near as the search got.</summary>
		public bool WasCompleted { get; set; }

		public int NodeCount => _nodes.Count;

		/// <summary>Every node of the path, from the start to the end (a copy).</summary>
		public List<MapNode> NodeList => new List<MapNode>(_nodes);

		/// <summary>The node last reached, or the first when none has been; null when there is no path.</summary>
		public MapNode CompletedNode => _nodes.Count > 0 ? _nodes[Clamp(TheNodeYouJustCompleted)] : null;

		/// <summary>The node being steered to (the last once it is reached); null when there is no path.</summary>
		public MapNode NextNode => _nodes.Count > 0 ? _nodes[Clamp(TheNodeYouJustCompleted + 1)] : null;

		/// <summary>
		/// Takes a new path, ordered from the start to the end. The first node is where the fleet
		/// stood when the path was asked for, so it counts as reached; the path is fresh until
		/// RemoveUpToThisUniversalPoint has trimmed it to where the fleet is now.
		/// </summary>
		public void AllNodesGiven(List<MapNode> nodes)
		{
			_nodes = new List<MapNode>(nodes);
			TheNodeYouJustCompleted = _nodes.Count > 0 ? 0 : -1;
			_fresh = true;
		}

		/// <summary>Whether a new path has come in that has not been trimmed to the fleet's position yet.</summary>
		public bool IsFreshAndNeedsChecking()
		{
			return _fresh;
		}

		/// <summary>
		/// The fleet went on moving while the path was searched for: the nodes before the one
		/// nearest to the fleet (the last node excepted) are dropped, so that one counts as reached.
		/// </summary>
		public void RemoveUpToThisUniversalPoint(Vector3d universalPosition)
		{
			_fresh = false;
			if (_nodes.Count < 2)
			{
				return;
			}
			int nearest = 0;
			double nearestDistance = double.MaxValue;
			for (int i = 0; i < _nodes.Count - 1; i++)
			{
				double distance = (_nodes[i].universalPosition - universalPosition).magnitude;
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearest = i;
				}
			}
			_nodes.RemoveRange(0, nearest);
			TheNodeYouJustCompleted = 0;
		}

		/// <summary>
		/// Moves on once NextNode has been reached. True when it was the last node, so the path is
		/// done.
		/// </summary>
		public bool CycleToNextNode()
		{
			if (TheNodeYouJustCompleted + 1 >= _nodes.Count - 1)
			{
				TheNodeYouJustCompleted = _nodes.Count - 1;
				return true;
			}
			TheNodeYouJustCompleted++;
			return false;
		}

		/// <summary>NextNode and every node after it.</summary>
		public IEnumerable<MapNode> GetEnumeratorForAllRemainingNodes()
		{
			for (int i = TheNodeYouJustCompleted + 1; i < _nodes.Count; i++)
			{
				if (i >= 0)
				{
					yield return _nodes[i];
				}
			}
		}

		/// <summary>The distance from the point through the nodes still to be reached to the last one.</summary>
		public double GetLengthToLastNode(Vector3d from)
		{
			double length = 0;
			Vector3d last = from;
			foreach (MapNode node in GetEnumeratorForAllRemainingNodes())
			{
				length += (node.universalPosition - last).magnitude;
				last = node.universalPosition;
			}
			return length;
		}

		/// <summary>Adds the nodes still to be reached as map points drawn for the team.</summary>
		public void GetAsMapCoords(List<MapPathDisplayNode> list, ObjectId team)
		{
			foreach (MapNode node in GetEnumeratorForAllRemainingNodes())
			{
				list.Add(new MapPathDisplayNode(MapToWorld.UniversalToGameOnMap(node.universalPosition), 1, team));
			}
		}

		private int Clamp(int index)
		{
			if (index < 0)
			{
				return 0;
			}
			return index < _nodes.Count ? index : _nodes.Count - 1;
		}
	}
}
