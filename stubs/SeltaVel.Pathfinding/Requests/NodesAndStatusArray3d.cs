// Replacement for the framework's NodesAndStatusArray3d, written from its callers.
using System.Collections.Generic;
using SeltaVel.Pathfinding.Internal;

namespace SeltaVel.Pathfinding.Requests
{
	/// <summary>
	/// The status and node of each grid cell a search has reached, by cell coordinates (which
	/// may be negative). Next forgets them all for a new search.
	/// </summary>
	public class NodesAndStatusArray3d<TNode> where TNode : class
	{
		private struct Cell
		{
			public NodeStatus Status;
			public TNode Node;
		}

		private readonly Dictionary<(int, int, int), Cell> _cells = new Dictionary<(int, int, int), Cell>();

		public void Next()
		{
			_cells.Clear();
		}

		public NodeStatus GetStatus(int x, int y, int z)
		{
			Cell cell;
			return _cells.TryGetValue((x, y, z), out cell) ? cell.Status : NodeStatus.Unvisited;
		}

		public TNode GetNode(int x, int y, int z)
		{
			Cell cell;
			return _cells.TryGetValue((x, y, z), out cell) ? cell.Node : null;
		}

		public void SetOpen(int x, int y, int z, TNode node)
		{
			_cells[(x, y, z)] = new Cell { Status = NodeStatus.Open, Node = node };
		}

		public void SetClosed(int x, int y, int z)
		{
			Cell cell;
			_cells.TryGetValue((x, y, z), out cell);
			cell.Status = NodeStatus.Closed;
			_cells[(x, y, z)] = cell;
		}
	}
}
