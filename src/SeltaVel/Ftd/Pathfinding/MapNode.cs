/*
 * Represents one grid cell in an A* search over the map heightmap. Each node holds its cell
 * coordinates, the cost accumulated from the start, a heuristic and their sum, and a parent link
 * so a finished path can be walked back to the start. After a path is chosen, the nodes kept as
 * waypoints get a universal position through SetUniversalPosition, clamped against terrain
 * altitude. That position can then be read at water level or in the main frame.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Pathfinding.Nodes;
using UnityEngine;

namespace SeltaVel.Ftd.Pathfinding
{
	public class MapNode : IPathfindNodeCosts<int>
	{
		public int X;
		public int Z;
		public MapNode parent;
		/// <summary>
		/// Marks a node that survives into the waypoint list, such as the start, turn points and
		/// the node the search ends on.
		/// </summary>
		public bool keyNode;
		/// <summary>
		/// The grid step that reached this node; it is compared with the next step to detect a
		/// change of direction.
		/// </summary>
		public Vector3i lastPointingVector;
		public Vector3d universalPosition;
		public int TotalCostSoFar { get; set; }

		public int Heuristic { get; set; }

		public int TotalEstimateToComplete { get; set; }

		public int StepsInChain { get; set; }

		public MapNode(
		  int X,
		  int Z,
		  int cost,
		  int heuristic,
		  MapNode parent,
		  bool keyNode,
		  Vector3i lastPointingVector)
		{
			this.parent = parent;
			this.X = X;
			this.Z = Z;
			// The parent must be non-null, and cost is only this step's cost. For example, a
			// parent total of 30 plus a step of 14 gives 44, and a heuristic of 20 then gives an
			// estimate of 64.
			this.TotalCostSoFar = parent.TotalCostSoFar + cost;
			this.Heuristic = heuristic;
			this.TotalEstimateToComplete = this.TotalCostSoFar + this.Heuristic;
			this.keyNode = keyNode;
			this.lastPointingVector = lastPointingVector;
			this.StepsInChain = this.parent.StepsInChain + 1;
		}

		/// <summary>
		/// This is the start node: TotalCostSoFar stays 0, so the estimate equals the heuristic.
		/// </summary>
		public MapNode(int X, int Z, int heuristic)
		{
			this.parent = (MapNode) null;
			this.X = X;
			this.Z = Z;
			this.Heuristic = heuristic;
			this.TotalEstimateToComplete = this.TotalCostSoFar + this.Heuristic;
			this.StepsInChain = 0;
		}

		public MapNode(Vector3d universalPosition) => this.universalPosition = universalPosition;

		public void SetUniversalPosition(Vector3d universalPosition, bool groundLocked)
		{
			this.universalPosition = universalPosition;
			// Ground-locked positions sit on the terrain but never below 0. Other positions keep
			// their height unless the terrain there is higher.
			if (groundLocked)
				this.universalPosition.y = Mathf.Max(0.0f, StaticTerrainAltitude.AltitudeForUniversalPosition(universalPosition));
			else
				this.universalPosition.y = Mathf.Max((float) this.universalPosition.y, StaticTerrainAltitude.AltitudeForUniversalPosition(universalPosition));
		}

		public Vector3d GetUniversalPositionAtWaterLevel()
		{
			Vector3d universalPosition = this.universalPosition;
			universalPosition.y = (double) WorldSpecification.i.Physics.WaterLevel;
			return universalPosition;
		}

		public Vector3 GamePositionInMainFrame() => PlanetList.MainFrame.UniversalPositionToFramePosition(this.universalPosition);
	}
}
