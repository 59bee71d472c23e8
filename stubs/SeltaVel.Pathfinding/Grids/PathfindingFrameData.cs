// Replacement for the framework's PathfindingFrameData, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Pathfinding.Agents;
using UnityEngine;

namespace SeltaVel.Pathfinding.Grids
{
	/// <summary>
	/// The navigation grid of one frame: squares of CellSize metres made as they are first asked
	/// for, found by universal position (east and north) or by grid place.
	/// </summary>
	public class PathfindingFrameData
	{
		public const float CellSize = 50f;

		private readonly Dictionary<(int, int), PathfindingGridNode> _nodes = new Dictionary<(int, int), PathfindingGridNode>();

		public PathfindingGridNode GetNode(int x, int y)
		{
			lock (_nodes)
			{
				PathfindingGridNode node;
				if (!_nodes.TryGetValue((x, y), out node))
				{
					node = new PathfindingGridNode(x, y, CellSize);
					_nodes[(x, y)] = node;
				}
				return node;
			}
		}

		public PathfindingGridNode GetNode(Vector3 universalPosition)
		{
			return GetNode(Mathf.FloorToInt(universalPosition.x / CellSize), Mathf.FloorToInt(universalPosition.z / CellSize));
		}

		/// <summary>
		/// Puts an inert object's nav solution on every square within its reach (half its larger
		/// side) of its position, noting the time it was there.
		/// </summary>
		public void SetNavSolutionForInert(Vector3 universalPosition, NavSolution solution, float sizeX, float sizeZ, float time)
		{
			float radius = Math.Max(sizeX, sizeZ) * 0.5f + CellSize * 0.5f;
			int minX = Mathf.FloorToInt((universalPosition.x - radius) / CellSize);
			int maxX = Mathf.FloorToInt((universalPosition.x + radius) / CellSize);
			int minY = Mathf.FloorToInt((universalPosition.z - radius) / CellSize);
			int maxY = Mathf.FloorToInt((universalPosition.z + radius) / CellSize);
			for (int x = minX; x <= maxX; x++)
			{
				for (int y = minY; y <= maxY; y++)
				{
					float dx = (x + 0.5f) * CellSize - universalPosition.x;
					float dz = (y + 0.5f) * CellSize - universalPosition.z;
					float distance = Mathf.Sqrt(dx * dx + dz * dz);
					if (distance > radius)
					{
						continue;
					}
					PathfindingGridNode node = GetNode(x, y);
					lock (node.NavSolutionReferences)
					{
						node.NavSolutionReferences.Add(new NavSolutionReference(solution, distance, radius, time));
					}
				}
			}
		}
	}
}
