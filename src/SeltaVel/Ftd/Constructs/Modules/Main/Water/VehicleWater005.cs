using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Environments;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Water
{
	/// <summary>
	/// Which cells inside a vehicle are dry: the empty cells of its bounding box that the sea
	/// cannot reach. Water comes in from outside the box and spreads through empty cells that lie
	/// below the water surface; blocks that are alive and positions filled by closed doors stop
	/// it. The dry cells are worked out again after blocks are added or removed, doors open or
	/// close, and every half second of game time as the vehicle moves against the waterline.
	/// </summary>
	public class VehicleWater005 : MainConstructModule, IWater, IWaterRestricted
	{
		private const float RecalculationInterval = 0.5f;

		private readonly HashSet<Vector3i> _filled = new HashSet<Vector3i>();
		private HashSet<Vector3i> _dry = new HashSet<Vector3i>();
		private readonly GameTime _sinceCalculation = new GameTime();
		private bool _changed = true;

		public VehicleWater005(MainConstruct construct) : base(construct)
		{
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			_construct.Scheduler.RegisterForFixedUpdate(RunFixedUpdate);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.Early)
			{
				_construct.Scheduler.UnregisterForFixedUpdate(RunFixedUpdate);
			}
		}

		public override void BlockAdded(Block block, Added addType)
		{
			_changed = true;
		}

		public override void BlockRemoved(Block block, Removed removeType)
		{
			_changed = true;
		}

		/// <summary>An empty cell of the vehicle that the sea does not reach.</summary>
		public bool IsDry(Vector3i localPosition)
		{
			return _dry.Contains(localPosition);
		}

		/// <summary>Below the water surface and not in a dry part of the vehicle.</summary>
		public bool IsInWater(Vector3i localPosition)
		{
			return !IsDry(localPosition) && IsBelowWaterSurface(localPosition);
		}

		/// <summary>A closed door (or the like) now stops the water at this position.</summary>
		public void PositionFilled(Block B, Vector3i LP)
		{
			lock (_filled)
			{
				_filled.Add(LP);
			}
			_changed = true;
		}

		/// <summary>The position no longer stops the water.</summary>
		public void PositionFreed(Vector3i LP)
		{
			lock (_filled)
			{
				_filled.Remove(LP);
			}
			_changed = true;
		}

		private void RunFixedUpdate(ITimeStep dt)
		{
			if (!_changed && _sinceCalculation.Since < RecalculationInterval)
			{
				return;
			}
			float start = P.Active ? AbstractModule<WaterAirPumpProfile>.Instance.VehicleWaterFixedUpdate.Start() : 0f;
			_changed = false;
			_sinceCalculation.Now();
			// Built aside and then swapped in, so readers on other threads always see a whole set.
			_dry = CalculateDryCells();
			if (P.Active) AbstractModule<WaterAirPumpProfile>.Instance.VehicleWaterFixedUpdate.Finish(start);
		}

		private HashSet<Vector3i> CalculateDryCells()
		{
			Vector3i min = _construct.AllBasicsRestricted.GetMin();
			Vector3i max = _construct.AllBasicsRestricted.GetMax();
			HashSet<Vector3i> wet = new HashSet<Vector3i>();
			Queue<Vector3i> open = new Queue<Vector3i>();
			// The sea stands all round the box, one cell out from it.
			for (int x = min.x - 1; x <= max.x + 1; x++)
			{
				for (int y = min.y - 1; y <= max.y + 1; y++)
				{
					for (int z = min.z - 1; z <= max.z + 1; z++)
					{
						if (x < min.x || x > max.x || y < min.y || y > max.y || z < min.z || z > max.z)
						{
							Vector3i outside = new Vector3i(x, y, z);
							if (IsBelowWaterSurface(outside))
							{
								wet.Add(outside);
								open.Enqueue(outside);
							}
						}
					}
				}
			}
			while (open.Count > 0)
			{
				Vector3i cell = open.Dequeue();
				Spread(cell + Vector3i.right, min, max, wet, open);
				Spread(cell + Vector3i.left, min, max, wet, open);
				Spread(cell + Vector3i.up, min, max, wet, open);
				Spread(cell + Vector3i.down, min, max, wet, open);
				Spread(cell + Vector3i.forward, min, max, wet, open);
				Spread(cell + Vector3i.back, min, max, wet, open);
			}
			HashSet<Vector3i> dry = new HashSet<Vector3i>();
			for (int x = min.x; x <= max.x; x++)
			{
				for (int y = min.y; y <= max.y; y++)
				{
					for (int z = min.z; z <= max.z; z++)
					{
						Vector3i cell = new Vector3i(x, y, z);
						if (!wet.Contains(cell) && IsOpen(cell))
						{
							dry.Add(cell);
						}
					}
				}
			}
			return dry;
		}

		private void Spread(Vector3i cell, Vector3i min, Vector3i max, HashSet<Vector3i> wet, Queue<Vector3i> open)
		{
			if (cell.x < min.x || cell.x > max.x || cell.y < min.y || cell.y > max.y || cell.z < min.z || cell.z > max.z)
			{
				return;
			}
			if (wet.Contains(cell) || !IsOpen(cell) || !IsBelowWaterSurface(cell))
			{
				return;
			}
			wet.Add(cell);
			open.Enqueue(cell);
		}

		/// <summary>No live block stands in the cell and nothing fills it.</summary>
		private bool IsOpen(Vector3i cell)
		{
			lock (_filled)
			{
				if (_filled.Contains(cell))
				{
					return false;
				}
			}
			Block block = _construct.AllBasicsRestricted.GetBlockViaLocalPosition(cell.x, cell.y, cell.z);
			return block == null || !block.IsAlive;
		}

		private bool IsBelowWaterSurface(Vector3i cell)
		{
			Vector3 framePoint = _construct.AllBasicsRestricted.LocalToGlobal(new Vector3(cell.x, cell.y, cell.z));
			float waterHeight = UniMath.Frame(PlanetList.MainFrame).GetWaterHeightAtFramePoint(FtdEnvironmentManager.Instance.GetCurrentWaveSettings(), framePoint, QueryType.Dynamic);
			return framePoint.y < waterHeight;
		}
	}
}
