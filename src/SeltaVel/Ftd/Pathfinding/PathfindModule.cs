/*
 * Performs an incremental A* search over the heightmap grid for one order at a time.
 * StartPathfindingCommon resets the open list, the completion tracker and the status grid, then
 * seeds the start cell. Run repeatedly calls Iterate, which expands the cheapest open node into
 * its eight neighbours. Each move costs a straight or diagonal amount plus an altitude cost that
 * depends on how the vehicle is restricted. The completion tracker records the goal or the best
 * node reached. End walks back from that node, keeps the key nodes, gives them world positions,
 * removes nodes that a straight line past them makes redundant, and hands the result to the
 * request's NodeManager.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.HandyFlags;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Terrain;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Pathfinding.Internal;
using UnityEngine;

namespace SeltaVel.Ftd.Pathfinding
{
	public class PathfindModule
	{
		private readonly OpenNodeList<MapNode, int> _open = new OpenNodeList<MapNode, int>();

		private readonly PathfindCompletionAmbiguous<MapNode, int> _completion = new PathfindCompletionAmbiguous<MapNode, int>(50000, 100000, 0.1f);

		/// <summary>
		/// Per-cell status and node for the whole grid. Next is called at the start of each search.
		/// </summary>
		private NodesAndStatusArray<MapNode> _status = new NodesAndStatusArray<MapNode>(MapConstants.HeightmapResolutionUsedEastWest, MapConstants.HeightmapResolutionUsedNorthSouth);

		private Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> _currentRequest = (Order<IUniversalTransformReturn, UniversalTransform, AuxPacket>) null;

		public bool _startingInWater;

		public static int _standardMoveCost = 10;

		/// <summary>
		/// 14 approximates 10 times the square root of 2, the relative length of a diagonal step.
		/// </summary>
		public static int _diagonalMoveCost = 14;

		private int _costPerMetre = 10;

		/// <summary>
		/// A multiplier above 1 overestimates the remaining cost, so the search favours cells near
		/// the goal over finding the cheapest path.
		/// </summary>
		public static float _heuristicMultiplier = 1.5f;

		/// <summary>
		/// The upper limit on cost so far plus heuristic for any node that is opened.
		/// </summary>
		private int _maxTotalPathCost = int.MaxValue;

		public int TimesANodeReplaced { get; private set; } = 0;

		public void OnMapChanged() => this._status = new NodesAndStatusArray<MapNode>(MapConstants.HeightmapResolutionUsedEastWest, MapConstants.HeightmapResolutionUsedNorthSouth);

		public bool IsRunning { get; private set; }

		public void StartPathfindingCommon(
		  Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> req)
		{
			this._currentRequest = req;
			this.IsRunning = true;
			this._completion.Reset();
			this._open.Reset();
			this._status.Next();
			// A start at or below altitude 0 counts as starting in water, which changes the rules
			// in GetAltitudeCost.
			this._startingInWater = StaticTerrainAltitude.AltitudeForUniversalPosition(this._currentRequest.universalPositionA()) <= 0.0f;
			Vector3i vector3i1 = this._currentRequest.A();
			Vector3i vector3i2 = this._currentRequest.B();
			req.AuxPacket?.PathingStarted(this._currentRequest.universalPositionA(), this._currentRequest.universalPositionB());
			this.AddFirstOpen(vector3i1.x, vector3i1.z, PathfindModule.CalcHeuristic(vector3i2.x, vector3i2.z, vector3i1.x, vector3i1.z));
			this.TimesANodeReplaced = 0;
			if ((double) req.MaxTotalPathLenght > (double) int.MaxValue)
			{
				this._maxTotalPathCost = int.MaxValue;
			}
			else
			{
				double cellSize = Vector3d.Distance(MapToWorld.MapArrayToUniversalPositionn(0, 0, 0), MapToWorld.MapArrayToUniversalPositionn(1, 0, 0));
				// Converts the length into cost units, at 10 per cell width. For example, a length
				// of 1000 with a cell size of 50 gives 1000 * 10 / 50 = 200.
				this._maxTotalPathCost = (int) ((double) req.MaxTotalPathLenght * (double) PathfindModule._standardMoveCost / cellSize);
			}
		}

		/// <summary>
		/// Octile distance scaled by the multiplier. For example, with dx = 3 and dz = 5 the cost
		/// is 3 * 14 + 2 * 10 = 62, times 1.5 gives 93.
		/// </summary>
		public static int CalcHeuristic(int bX, int bZ, int X, int Z)
		{
			int dx = Mathf.Abs(bX - X);
			int dz = Mathf.Abs(bZ - Z);
			int diagonalCost = Mathf.Min(dx, dz) * PathfindModule._diagonalMoveCost;
			int straightCost = (Mathf.Max(dx, dz) - Mathf.Min(dx, dz)) * PathfindModule._standardMoveCost;
			return (int) ((diagonalCost + straightCost) * PathfindModule._heuristicMultiplier);
		}

		/// <summary>
		/// Only the running flag is cleared; nothing is handed to the request's NodeManager.
		/// </summary>
		private void AbortAndClear() => this.IsRunning = false;

		public void Run()
		{
			if (this._currentRequest.Deleted)
			{
				this.AbortAndClear();
			}
			else
			{
				// Loops while the completion tracker allows another step, checking for
				// cancellation before each expansion and stopping once the status leaves Running.
				while (this._completion.Iterate())
				{
					if (this._currentRequest.Deleted)
					{
						this.AbortAndClear();
						return;
					}
					this.Iterate();
					if (this._completion.GetStatus() != PathfindCompletionStatus.Running)
						break;
				}
				MapNode mapNode = this._completion.NodeToUse();
				// The chosen node is marked key so it survives into the waypoint list. completed
				// is true only for the SuccessPartialPath status.
				bool completed = this._completion.GetStatus() == PathfindCompletionStatus.SuccessPartialPath;
				if (mapNode != null)
					mapNode.keyNode = true;
				this.End(mapNode, completed);
			}
		}

		public void Iterate()
		{
			Vector3i goalCell = this._currentRequest.B();
			MapNode mapNode;
			if (this._open.PopBest(out mapNode))
			{
				for (int neighbourX = mapNode.X - 1; neighbourX <= mapNode.X + 1; ++neighbourX)
				{
					for (int neighbourZ = mapNode.Z - 1; neighbourZ <= mapNode.Z + 1; ++neighbourZ)
					{
						if (neighbourX != mapNode.X || neighbourZ != mapNode.Z)
						{
							if (neighbourX >= 0 && neighbourZ >= 0 && neighbourX < MapConstants.HeightmapResolutionUsedEastWest && neighbourZ < MapConstants.HeightmapResolutionUsedNorthSouth)
							{
								NodeStatus status = this._status.GetStatus(neighbourX, neighbourZ);
								if (status != NodeStatus.Closed)
								{
									int moveCost = neighbourX == mapNode.X || neighbourZ == mapNode.Z ? PathfindModule._standardMoveCost : PathfindModule._diagonalMoveCost;
									Vector3i stepDirection = new Vector3i(neighbourX - mapNode.X, 0, neighbourZ - mapNode.Z);
									// The neighbour is a turn point when the step direction
									// changes. The start's zero vector never counts, so the first
									// step is not a key node.
									bool keyNode = mapNode.lastPointingVector != stepDirection && mapNode.lastPointingVector != Vector3i.zero;
									int altitudeCost = this.GetAltitudeCost(neighbourX, neighbourZ, this._currentRequest.AuxPacket);
									// -1 means the cell is impassable for this vehicle.
									if (altitudeCost != -1)
									{
										int heuristic = PathfindModule.CalcHeuristic(goalCell.x, goalCell.z, neighbourX, neighbourZ);
										int stepCost = moveCost + altitudeCost;
										// The sum is computed in long so that a large cost plus a
										// large heuristic cannot overflow before it is compared
										// with the limit.
										if ((long) mapNode.TotalCostSoFar + (long) stepCost + (long) heuristic <= (long) this._maxTotalPathCost)
										{
											if (status == NodeStatus.Open)
											{
												MapNode node = this._status.GetNode(neighbourX, neighbourZ);
												// An already open cell is only replaced when the new
												// route to it is cheaper.
												if (node.TotalCostSoFar > mapNode.TotalCostSoFar + stepCost)
												{
													++this.TimesANodeReplaced;
													this.AddOpen(neighbourX, neighbourZ, stepCost, heuristic, mapNode, keyNode, stepDirection);
												}
											}
											else
												this.AddOpen(neighbourX, neighbourZ, stepCost, heuristic, mapNode, keyNode, stepDirection);
										}
									}
								}
							}
						}
					}
				}
				this.AddClosed(mapNode);
			}
			if (this._open.Count != 0)
				return;
			this._completion.NoSolutionFound();
		}

		public int GetAltitudeCost(int x, int z, AuxPacket packet)
		{
			// When terrain height is ignored, every cell adds 0 cost.
			if (!HandyFlag.CareAboutTerrainHeight)
				return 0;
			float height = MapTerrainHeightDatabase.GetHeight(x, z);
			// Land-locked: cells below 0 are impassable unless the search started in water, in
			// which case they cost their depth so the route climbs out. Cells at or above 0 are
			// free.
			if (packet.LandLocked)
			{
				if ((double) height < 0.0)
				{
					if (this._startingInWater)
						return (int) Mathf.Abs(height);
					return -1;
				}
				return 0;
			}
			// Water-locked: land is impassable from a water start and otherwise costs its height
			// plus 10. Water costs 10 plus height, floored at 0, so height -4 costs 6 and -30
			// costs 0, and deeper water is cheaper.
			if (packet.WaterLocked)
			{
				if ((double) height > 0.0)
				{
					if (this._startingInWater)
						return -1;
					return (int) Mathf.Abs(height) + 10;
				}
				return Mathf.Max(0, 10 + (int) height);
			}
			if (packet.GroundLocked)
				return 0;
			// Penalises terrain within 10 of MaximumAltitude. With a MaximumAltitude of 100,
			// height 95 gives -(5 - 10) = 5, which becomes 50. Height 80 gives -10, which floors
			// to 0.
			return Mathf.Max(0, -((int) (packet.MaximumAltitude - height) - 10)) * this._costPerMetre;
		}

		public void End(MapNode N, bool completed)
		{
			if (this._currentRequest.Deleted)
			{
				this.AbortAndClear();
			}
			else
			{
				Vector3d pos = Vector3d.Zero;
				int x = 0;
				int z = 0;
				int y = (int) this._currentRequest.AuxPacket.MaximumAltitude;
				List<MapNode> keyNodes = new List<MapNode>(128);
				// Following parents collects the key nodes in goal-to-start order.
				for (; N != null; N = N.parent)
				{
					x = N.X;
					z = N.Z;
					if (N.keyNode)
					{
						pos = MapToWorld.MapArrayToUniversalPositionn(x, y, z);
						N.SetUniversalPosition(pos, this._currentRequest.AuxPacket.GroundLocked);
						keyNodes.Add(N);
					}
				}
				this.TidyUp(keyNodes, completed);
				// Locking the NodeManager lets the node list and the completion flag be set
				// together.
				lock (this._currentRequest.AuxPacket.NodeManager)
				{
					this._currentRequest.AuxPacket.NodeManager.AllNodesGiven(keyNodes);
					this._currentRequest.AuxPacket.NodeManager.WasCompleted = completed;
				}
				this.IsRunning = false;
			}
		}

		private void TidyUp(List<MapNode> list, bool completed)
		{
			if (list.Count == 0)
				return;
			// Reversing puts the nodes in start-to-goal order. The goal end is snapped to the
			// requested B only when completed, and the start end is snapped to A only when more
			// than one node exists.
			list.Reverse();
			if (completed)
				list[list.Count - 1].SetUniversalPosition(this._currentRequest.universalPositionB(), this._currentRequest.AuxPacket.GroundLocked);
			if (list.Count > 1)
				list[0].SetUniversalPosition(this._currentRequest.universalPositionA(), this._currentRequest.AuxPacket.GroundLocked);
			// Starting from an anchor, farther nodes are tested in turn. While the straight line
			// to node i is clear, node i-1 is marked for removal. The first blocked node becomes
			// the new anchor. For example, with five nodes and every line clear, nodes 1 to 3 are
			// removed, leaving 0 and 4.
			int anchorIndex = 0;
			int count = list.Count;
			bool keepShortening = true;
			bool[] toRemove = new bool[list.Count];
			while (keepShortening)
			{
				for (int index = anchorIndex + 2; index < count; ++index)
				{
					if (this.CheckShortenPath(list[anchorIndex], list[index]))
					{
						toRemove[index - 1] = true;
						if (index == count - 1)
						{
							anchorIndex = count - 1;
							break;
						}
					}
					else
					{
						anchorIndex = index;
						break;
					}
				}
				if (anchorIndex >= count - 2)
					keepShortening = false;
			}
			// Removing from the end keeps the earlier indices valid.
			for (int index = count - 1; index >= 0; --index)
			{
				if (toRemove[index])
					list.RemoveAt(index);
			}
			if (toRemove.Length < 2 || list.Count >= 2)
				return;
			AdvLogger.LogError("Our algorithm has reduced the node count from 2 and above to below 2");
		}

		/// <summary>
		/// Samples the straight line between the two cells every half cell. Any sampled terrain
		/// above MaximumAltitude minus 5 blocks the shortcut. For example, a distance of 5 gives 9
		/// samples, at 0.5 to 4.5 cells along the line.
		/// </summary>
		private bool CheckShortenPath(MapNode A, MapNode B)
		{
			Vector3 lhs = new Vector3((float) A.X, 0.0f, (float) A.Z);
			Vector3 rhs = new Vector3((float) B.X, 0.0f, (float) B.Z);
			Vector3 delta = rhs - lhs;
			float magnitude = delta.magnitude;
			Vector3 direction = delta / magnitude;
			int sampleCount = (int) ((double) magnitude * 2.0 - 1.0);
			Vector3 halfStep = direction / 2f;
			Vector3 samplePoint = lhs;
			float terrainHeight;
			float heightLimit = this._currentRequest.AuxPacket.MaximumAltitude - 5f;
			for (int index = 0; index < sampleCount; ++index)
			{
				samplePoint += halfStep;
				terrainHeight = MapTerrainHeightDatabase.GetHeight(Mathf.RoundToInt(samplePoint.x), Mathf.RoundToInt(samplePoint.z));
				if ((double) terrainHeight > (double) heightLimit)
					return false;
			}
			return true;
		}

		private void AddOpen(
		  int x,
		  int z,
		  int cost,
		  int H,
		  MapNode parent,
		  bool keyNode,
		  Vector3i pointingVector)
		{
			// Any previous open entry for the cell is removed first, so each cell has at most one
			// node in the open list.
			if (this._status.GetStatus(x, z) == NodeStatus.Open)
				this._open.RemoveNode(this._status.GetNode(x, z));
			MapNode mapNode = new MapNode(x, z, cost, H, parent, keyNode, pointingVector);
			this._open.AddNewOpenNode(mapNode);
			this._status.SetOpen(x, z, mapNode);
			this.CheckDone(mapNode);
		}

		private void CheckDone(MapNode m)
		{
			Vector3i goalCell = this._currentRequest.B();
			int dx = Mathf.Abs(m.X - goalCell.x);
			int dz = Mathf.Abs(m.Z - goalCell.z);
			// The Manhattan distance to the goal lets the tracker keep the closest node as a
			// fallback. The goal counts as reached only on the exact goal cell.
			int dist = Rounding.FloatToInt((float) (dx + dz));
			this._completion.RootOutBestNode(m, dist);
			if (dx >= 1 || dz >= 1)
				return;
			this._completion.GoalAchieved(m);
		}

		private void AddFirstOpen(int x, int z, int H)
		{
			Vector3i zero = Vector3i.zero;
			MapNode mapNode = new MapNode(x, z, H);
			mapNode.lastPointingVector = zero;
			this._open.AddNewOpenNode(mapNode);
			this._status.SetOpen(x, z, mapNode);
			// The start node is marked key so it always survives into the waypoint list.
			mapNode.keyNode = true;
			this.CheckDone(mapNode);
		}

		private void AddClosed(MapNode m) => this._status.SetClosed(m.X, m.Z);
	}
}
