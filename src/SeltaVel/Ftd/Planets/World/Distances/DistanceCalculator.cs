/*
 * Builds, for every terrain tile of the world grid, the pathfinding distances to each tile within
 * two steps in either direction. It does this under three movement rules: land-locked,
 * water-locked, and air capped at AirPathfindAltitude. CalculateAllDistances gives each column of
 * tiles to a parallel task, and CalculateDistances walks the clipped 5x5 window around one tile.
 * CalculateDistance turns grid indices into universal positions, and Request runs one
 * PathfindModule search, turning the node path into a total length plus per-board-section lengths.
 * CalculateAllDistanceAndAddToWorld stores the three resulting jagged grids on the world's
 * Distances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversalTransforms;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Pathfinding;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.StrategicAi.AIWorld;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Distances
{
	public class DistanceCalculator
	{
		/// <summary>
		/// Maximum altitude used when calculating air connections.
		/// </summary>
		public const float AirPathfindAltitude = 300;

		/// <summary>
		/// World whose board layout sizes the grids; CalculateDistance itself reads the layout from
		/// WorldSpecification.i instead.
		/// </summary>
		private WorldSpecification _world;

		public DistanceCalculator(WorldSpecification world)
		{
			_world = world;
		}

		public bool CalculateAllDistanceAndAddToWorld()
		{
			// CalculateAllDistanceMaps returns true unconditionally as written, so the three maps
			// are always stored.
			bool allCalculated = CalculateAllDistanceMaps(out PathfindingConnectionSerializable[,][] land, out PathfindingConnectionSerializable[,][] water, out PathfindingConnectionSerializable[,][] air);
			if (allCalculated)
			{
				_world.Distances.LandLockedConnections = land;
				_world.Distances.WaterLockedConnections = water;
				_world.Distances.Air300Connections = air;
			}
			return allCalculated;
		}

		/// <summary>
		///
		///   Calculates the distance maps from one part of the world to another
		/// </summary>
		public bool CalculateAllDistanceMaps(out PathfindingConnectionSerializable[,][] land,
			out PathfindingConnectionSerializable[,][] water, out PathfindingConnectionSerializable[,][] air)
		{
			land = CalculateAllDistances(new Locks
			{
				LandLocked = true,
				IsStratAiControlled = true
			});

			water = CalculateAllDistances(new Locks
			{
				WaterLocked = true,
				IsStratAiControlled = true
			});

			air = CalculateAllDistances(new Locks
			{
				MaximumAltitude = AirPathfindAltitude,
				IsStratAiControlled = true
			});

			return true;
		}

		public PathfindingConnectionSerializable[,][] CalculateAllDistances(Locks locks)
		{
			// Indexed [eastWest, northSouth]; each cell holds the connections found from that tile
			// to its neighbours.
			PathfindingConnectionSerializable[,][] distanceMap =
				new PathfindingConnectionSerializable[_world.BoardLayout.EastWestTerrainCount,
					_world.BoardLayout.NorthSouthTerrainCount][];

			// Each task owns one x column and writes only its own cells, and each
			// CalculateDistances call creates its own PathfindModule, so no search state is shared
			// between threads.
			Parallel.For(0, _world.BoardLayout.EastWestTerrainCount, x =>
			{
				for (int y = 0; y < _world.BoardLayout.NorthSouthTerrainCount; y++)
					distanceMap[x, y] = CalculateDistances(x, y, locks);
			});
			return distanceMap;
		}

		public PathfindingConnectionSerializable[] CalculateDistances(int x, int y, Locks locks)
		{
			int a = _world.BoardLayout.EastWestTerrainCount;
			int b = _world.BoardLayout.NorthSouthTerrainCount;
			List<PathfindingConnectionSerializable> connections = new List<PathfindingConnectionSerializable>();
			// One module serves the whole window of this tile and is reused by each search in
			// turn.
			PathfindModule module = new PathfindModule();
			// The window spans two tiles each way and includes the tile itself; at corner (0,0) it
			// clips to the 3x3 block 0..2, giving 9 searches instead of 25.
			for (int i = y - 2; i <= y + 2; i++)
			{
				for (int j = x - 2; j <= x + 2; j++)
				{
					if (j >= 0 && i >= 0 && j < a && i < b)
					{
						PathfindingConnectionSerializable connection = CalculateDistance(x, y, j, i, locks, module);
						// Failed searches come back null and are left out, so an absent neighbour
						// means no path was found.
						if (connection != null && connection.Distance != -1)
							connections.Add(connection);
					}
				}
			}
			return connections.ToArray();
		}

		/// <summary>
		/// Pathfind between two points, and return a connection
		/// </summary>
		public PathfindingConnectionSerializable CalculateDistance(int x1, int y1, int x2, int y2, Locks locks,
			PathfindModule module = null)
		{
			if (module == null)
				module = new PathfindModule();

			// These offsets shift grid indices into WorldTerrainCoord space: the x index has
			// southboard subtracted and the y index northboard, each being TerrainsPerBoard times
			// a section offset plus the terrain offset.
			int southboard = WorldSpecification.i.BoardLayout.TerrainsPerBoard *
			                 StaticWorld.GetBoardSectionOffset(GridMapSections.South) +
			                 StaticWorld.GetTerrainOffset();
			int northboard = WorldSpecification.i.BoardLayout.TerrainsPerBoard *
			                 StaticWorld.GetBoardSectionOffset(GridMapSections.North) +
			                 StaticWorld.GetTerrainOffset();
			WorldTerrainCoord fromCoord = new WorldTerrainCoord(x1 - southboard, y1 - northboard);
			WorldTerrainCoord toCoord = new WorldTerrainCoord(x2 - southboard, y2 - northboard);
			Vector3d universalPositionFrom =
				StaticCoordTransforms.WorldTerrainCoordToUniversalPositionOfTerrainParent(fromCoord);
			// Height is zeroed at both ends so the straight-line distance measured in Request is
			// horizontal.
			universalPositionFrom.y = 0;
			Vector3d universalPositionTo =
				StaticCoordTransforms.WorldTerrainCoordToUniversalPositionOfTerrainParent(toCoord);
			universalPositionTo.y = 0;
			PathfindingConnectionSerializable connection = Request(universalPositionFrom, universalPositionTo, locks, module);
			if (connection != null)
			{
				// Stores the unshifted grid indices, which are what DistanceFinder matches a
				// destination against.
				connection.TargetSection = new Vector2i(x2, y2);
			}
			return connection;
		}

		private Vector3d GetUniversePointForGarrison(MapBoardSection mbs, Locks locks)
		{
			// Land-locked garrisons use LandGarrisonLocation and fall back to GarrisonLocation
			// when it is null.
			if (locks.LandLocked)
				return StaticCoordTransforms.BoardSectionToUniversalPosition(mbs) +
				       (mbs.LandGarrisonLocation ?? mbs.GarrisonLocation);
			return StaticCoordTransforms.BoardSectionToUniversalPosition(mbs) + mbs.GarrisonLocation;
		}

		/// <summary>
		/// Where the line of calculation is done
		/// </summary>
		private PathfindingConnectionSerializable Request(Vector3d universalPositionFrom, 
			Vector3d universalPositionTo, Locks locks, PathfindModule module)
		{
			// Straight-line distance, used only to bound the search.
			var distance = Vector3d.Distance(universalPositionFrom, universalPositionTo);

			var universalTransformReturn =
				new UniversalTransformReturnConstant(
					new UniversalTransform(universalPositionTo, Quaternion.identity));

			var auxPacket = new AuxPacket(locks);

			var order =
				new Order<IUniversalTransformReturn, UniversalTransform, AuxPacket>(universalTransformReturn,
					auxPacket);

			// The path length limit is twice the straight-line distance: ends 1000 apart allow a
			// path of up to 2000.
			order.MaxTotalPathLenght = (float)(distance * 2);
			// The order targets the destination, while Last carries the start point.
			order.Last = new UniversalTransformReturnConstant(new UniversalTransform(universalPositionFrom, Quaternion.identity));
			module.StartPathfindingCommon(order);

			// The water start flag is set after StartPathfindingCommon and before Run; for air
			// locks it is left as StartPathfindingCommon set it.
			if (locks.LandLocked)
			{
				module._startingInWater = false;
			}
			else if (locks.WaterLocked)
			{
				module._startingInWater = true;
			}

			module.Run();

			List<MapNode> fromTask = auxPacket.NodeManager.NodeList;
			// A result needs a completed search and at least two nodes; otherwise null is returned
			// and the caller drops this neighbour.
			if (fromTask.Count >= 2 && auxPacket.NodeManager.WasCompleted)
			{
				// Sum of the 3D leg lengths between consecutive nodes.
				double totalDistance = 0;
				var prev = fromTask[0];
				for (int i = 1; i < fromTask.Count; i++)
				{
					var node = fromTask[i];
					totalDistance += (prev.universalPosition - node.universalPosition).magnitude;
					prev = node;
				}

				PathfindingConnectionSerializable connection = new PathfindingConnectionSerializable();
				connection.Distance = totalDistance;

				Dictionary<Vector2i, double> sectionLengths = new Dictionary<Vector2i, double>();

				//Add node weights
	            if(fromTask.Count > 0)
					for (int i = 1; i < fromTask.Count; i++)
					{
						var from = fromTask[i - 1].universalPosition;
						var to = fromTask[i].universalPosition;

						double legLength = Vector3d.Distance(from, to);
						// legLength is cast to int and then divided by 10 in integer arithmetic: a
						// 25 m leg gives 2+1 = 3 segments of about 8.33 m, and a 5 m leg gives 1
						// segment.
						int segments = ((int)legLength / 10) + 1; //Every 10m

						Vector3d step = (to - from) / segments;
						var sm = step.magnitude;

						for (int j = 0; j < segments; j++)
						{
							Vector3d position = from + step * j;
							// Each segment's full length is credited to the section holding its
							// start point, so the section totals add up to totalDistance before
							// rounding.
							Vector2i bcoord = (Vector2i)StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(position);

							if (!sectionLengths.TryGetValue(bcoord, out double previous))
								previous = 0;

							sectionLengths[bcoord] = previous + sm;
						}
					}

				// Per-section lengths are rounded with Rounding.R0 as they are copied out, in
				// dictionary enumeration order.
				connection.BoardSectionsIntersected = sectionLengths.Select(pair => new Tuple<Vector2i, double>(pair.Key, Rounding.R0(pair.Value))).ToArray();

				return connection;
			}
			return null;
		}
	}
}
