// Replacement for the framework's NodeManager, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Pathfinding.Requests.NodeManagers
{
	/// <summary>
	/// The path a search found, as nodes from where the asker stands to the goal. A search adds
	/// the nodes from the goal back to the start and then reverses them; the asker follows Next
	/// and removes each node once it has reached it.
	/// </summary>
	[Serializable]
	public class NodeManager<TNode, TInterest> where TNode : class
	{
		private readonly List<TNode> _nodes = new List<TNode>();

		/// <summary>The nodes still to be reached, the next one first.</summary>
		public List<TNode> NodeList
		{
			get
			{
				lock (_nodes)
				{
					return new List<TNode>(_nodes);
				}
			}
		}

		public int NodeCount
		{
			get
			{
				lock (_nodes)
				{
					return _nodes.Count;
				}
			}
		}

		public bool HasNext
		{
			get
			{
				return NodeCount > 0;
			}
		}

		/// <summary>The next node to go to, or null when there is none.</summary>
		public TNode Next
		{
			get
			{
				lock (_nodes)
				{
					return _nodes.Count > 0 ? _nodes[0] : null;
				}
			}
		}

		/// <summary>True when the path reaches the goal; false when it only comes as near as the search got.</summary>
		public bool WasCompleted { get; set; }

		/// <summary>The request the path answers.</summary>
		public TInterest Request { get; private set; }

		public void ClearNodes()
		{
			lock (_nodes)
			{
				_nodes.Clear();
			}
		}

		public void AddNode(TNode node)
		{
			lock (_nodes)
			{
				_nodes.Add(node);
			}
		}

		/// <summary>Removes the node just reached (the first one).</summary>
		public void RemoveLastNode()
		{
			lock (_nodes)
			{
				if (_nodes.Count > 0)
				{
					_nodes.RemoveAt(0);
				}
			}
		}

		/// <summary>Puts the nodes, added from the goal back, in the order they are to be followed.</summary>
		public void ReverseAndFinalise(TInterest request, bool completed)
		{
			lock (_nodes)
			{
				_nodes.Reverse();
			}
			Request = request;
			WasCompleted = completed;
		}
	}
}
