// Replacement for the framework's NodesAndStatusArray, written from its callers.

namespace SeltaVel.Pathfinding.Internal
{
	/// <summary>
	/// The status and node of each cell of a fixed two-dimensional grid during a search. Next
	/// forgets them all for a new search without clearing the arrays. Cells outside the grid
	/// count as closed.
	/// </summary>
	public class NodesAndStatusArray<TNode> where TNode : class
	{
		private readonly int _width;
		private readonly int _height;
		private readonly TNode[,] _nodes;
		private readonly NodeStatus[,] _status;
		private readonly int[,] _search;
		private int _currentSearch = 1;

		public NodesAndStatusArray(int width, int height)
		{
			_width = width;
			_height = height;
			_nodes = new TNode[width, height];
			_status = new NodeStatus[width, height];
			_search = new int[width, height];
		}

		public void Next()
		{
			_currentSearch++;
		}

		private bool Inside(int x, int z)
		{
			return x >= 0 && z >= 0 && x < _width && z < _height;
		}

		public NodeStatus GetStatus(int x, int z)
		{
			if (!Inside(x, z))
			{
				return NodeStatus.Closed;
			}
			return _search[x, z] == _currentSearch ? _status[x, z] : NodeStatus.Unvisited;
		}

		public TNode GetNode(int x, int z)
		{
			if (!Inside(x, z) || _search[x, z] != _currentSearch)
			{
				return null;
			}
			return _nodes[x, z];
		}

		public void SetOpen(int x, int z, TNode node)
		{
			if (!Inside(x, z))
			{
				return;
			}
			_search[x, z] = _currentSearch;
			_status[x, z] = NodeStatus.Open;
			_nodes[x, z] = node;
		}

		public void SetClosed(int x, int z)
		{
			if (!Inside(x, z))
			{
				return;
			}
			if (_search[x, z] != _currentSearch)
			{
				_search[x, z] = _currentSearch;
				_nodes[x, z] = null;
			}
			_status[x, z] = NodeStatus.Closed;
		}
	}
}
