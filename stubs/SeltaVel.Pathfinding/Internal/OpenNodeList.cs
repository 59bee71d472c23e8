// Replacement for the framework's OpenNodeList, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Pathfinding.Nodes;

namespace SeltaVel.Pathfinding.Internal
{
	/// <summary>
	/// The open nodes of a path search, kept in a binary heap so that the node with the lowest
	/// estimate to complete comes out first.
	/// </summary>
	public class OpenNodeList<TNode, TCost> where TNode : class, IPathfindNodeCosts<TCost> where TCost : IComparable<TCost>
	{
		private readonly List<TNode> _heap = new List<TNode>();

		public int Count
		{
			get
			{
				return _heap.Count;
			}
		}

		public void Reset()
		{
			_heap.Clear();
		}

		public void AddNewOpenNode(TNode node)
		{
			_heap.Add(node);
			SiftUp(_heap.Count - 1);
		}

		public bool PopBest(out TNode best)
		{
			if (_heap.Count == 0)
			{
				best = null;
				return false;
			}
			best = _heap[0];
			RemoveAt(0);
			return true;
		}

		public bool RemoveNode(TNode node)
		{
			int index = _heap.IndexOf(node);
			if (index < 0)
			{
				return false;
			}
			RemoveAt(index);
			return true;
		}

		private void RemoveAt(int index)
		{
			int last = _heap.Count - 1;
			_heap[index] = _heap[last];
			_heap.RemoveAt(last);
			if (index < _heap.Count)
			{
				SiftDown(index);
				SiftUp(index);
			}
		}

		private bool Better(int a, int b)
		{
			return _heap[a].TotalEstimateToComplete.CompareTo(_heap[b].TotalEstimateToComplete) < 0;
		}

		private void Swap(int a, int b)
		{
			TNode t = _heap[a];
			_heap[a] = _heap[b];
			_heap[b] = t;
		}

		private void SiftUp(int index)
		{
			while (index > 0)
			{
				int parent = (index - 1) / 2;
				if (!Better(index, parent))
				{
					return;
				}
				Swap(index, parent);
				index = parent;
			}
		}

		private void SiftDown(int index)
		{
			while (true)
			{
				int left = index * 2 + 1;
				int right = left + 1;
				int best = index;
				if (left < _heap.Count && Better(left, best))
				{
					best = left;
				}
				if (right < _heap.Count && Better(right, best))
				{
					best = right;
				}
				if (best == index)
				{
					return;
				}
				Swap(index, best);
				index = best;
			}
		}
	}
}
