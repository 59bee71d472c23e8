/*
 * Simulates one explosion at a time as a wave that grows one grid step per iteration. The wave
 * moves through a cube of cells centred on the blast's array position, spending DamagePotential on
 * empty cells and on the blocks of the main construct and of nearby subconstructs.
 * NewExplosionStack takes an instance from a static pool and resets it; ProcessExplosion is then
 * called once per frame until it returns true, at which point the instance is back in the pool.
 * Each iteration swaps two sets of cell lists keyed by a six-bit direction mask and expands last
 * iteration's cells, then DamageBlocks hits the blocks found and queues the cells that gave way. A
 * cell's mask loses the opposite of every step taken, so the wave never turns back toward the
 * centre.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All.Projections;
using SeltaVel.Ftd.DamageModels;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	/// <summary>
	/// Holds all state of one running explosion in buffers sized at construction, so one instance
	/// can be reused for many explosions in turn.
	/// </summary>
	public class CustomExplosion
	{
		/// <summary>
		/// These static properties read ExplosionConstants on every access, so they follow any
		/// change to those values at once.
		/// </summary>
		public static AirBleed AirBleedType
		{
			get
			{
				return ExplosionConstants.AirBleedType;
			}
		}

		public static float AirBleedPower
		{
			get
			{
				return ExplosionConstants.AirBleedPower;
			}
		}

		public static float AirBleedRadius
		{
			get
			{
				return ExplosionConstants.AirBleedRadius;
			}
		}

		/// <summary>
		/// The grids and list capacities are sized from MAX_EXPLOSION_RADIUS, a copy taken once at
		/// type initialisation, not from this live value.
		/// </summary>
		public static int MaxExplosionRadius
		{
			get
			{
				return ExplosionConstants.MaxExplosionRadius;
			}
		}

		public static float AirExplosionPowerReduction
		{
			get
			{
				return ExplosionConstants.AirExplosionPowerReduction;
			}
		}

		public static float NonDestroyedBlocksBlastPercent
		{
			get
			{
				return ExplosionConstants.NonDestroyedBlocksBlastPercent;
			}
		}

		public static float DamagedThresholdPercent
		{
			get
			{
				return ExplosionConstants.DamagedThresholdPercent;
			}
		}

		public static float DamagedThresholdMaxDamage
		{
			get
			{
				return ExplosionConstants.DamagedThresholdMaxDamage;
			}
		}

		public static float ExtraEnergyLostOnBlockDestroyed
		{
			get
			{
				return ExplosionConstants.ExtraEnergyLostOnBlockDestroyed;
			}
		}

		public static float NonDamagedBlocksBlastPercent
		{
			get
			{
				return ExplosionConstants.NonDamagedBlocksBlastPercent;
			}
		}

		public static float ExplosionBoost
		{
			get
			{
				return ExplosionConstants.ExplosionBoost;
			}
		}

		/// <summary>
		/// Chooses how DamageBlocks derives ExtraDamageDueToContainment.
		/// </summary>
		public static EnumContainmentType ContainmentType
		{
			get
			{
				return ExplosionConstants.ContainmentType;
			}
		}

		/// <summary>
		/// When true, DamageBlocks scales each hit by how many neighbouring steps entered the
		/// block's cell.
		/// </summary>
		public static bool IsHitBlocksSeveralTimes
		{
			get
			{
				return ExplosionConstants.IsHitBlocksSeveralTimes;
			}
		}

		public static bool IsSortBlocksToDamage
		{
			get
			{
				return ExplosionConstants.IsSortBlocksToDamage;
			}
		}

		public static float PowerToApplyToAC
		{
			get
			{
				return ExplosionConstants.PowerToApplyToAC;
			}
		}

		/// <summary>
		/// The Conditional attribute removes every call to these two methods, argument evaluation
		/// included, unless the DEBUG_LOG symbol is defined where the call is compiled.
		/// </summary>
		[Conditional("DEBUG_LOG")]
		private static void DebugLog(string TextToLog)
		{
			UnityEngine.Debug.Log(TextToLog);
		}

		[Conditional("DEBUG_LOG")]
		private static void DebugLog(string TextToLog, object TheObject)
		{
			// ToString is called on TheObject directly, so it must not be null.
			UnityEngine.Debug.Log(TextToLog + " = " + TheObject.ToString());
		}

		public bool IsOK
		{
			get
			{
				return this._isOK;
			}
		}

		/// <summary>
		/// Builds a readable list of the flags set in a direction mask, in fixed order; for 17
		/// (Forward + Up) it returns (Forward | Up), and for 0 it returns ().
		/// </summary>
		private string DebugDirections(int TheDirections)
		{
			string text = string.Empty;
			if ((TheDirections & CustomExplosion.DIR_FORWARD) > 0)
			{
				text += "Forward";
			}
			if ((TheDirections & CustomExplosion.DIR_BACK) > 0)
			{
				if (!string.IsNullOrEmpty(text))
				{
					text += " | ";
				}
				text += "Back";
			}
			if ((TheDirections & CustomExplosion.DIR_LEFT) > 0)
			{
				if (!string.IsNullOrEmpty(text))
				{
					text += " | ";
				}
				text += "Left";
			}
			if ((TheDirections & CustomExplosion.DIR_RIGHT) > 0)
			{
				if (!string.IsNullOrEmpty(text))
				{
					text += " | ";
				}
				text += "Right";
			}
			if ((TheDirections & CustomExplosion.DIR_UP) > 0)
			{
				if (!string.IsNullOrEmpty(text))
				{
					text += " | ";
				}
				text += "Up";
			}
			if ((TheDirections & CustomExplosion.DIR_DOWN) > 0)
			{
				if (!string.IsNullOrEmpty(text))
				{
					text += " | ";
				}
				text += "Down";
			}
			text = "(" + text + ")";
			return text;
		}

		/// <summary>
		/// Allocates every buffer the explosion needs and derives the mask tables; any exception is
		/// logged and leaves IsOK false, which CreateExplosionsPool uses to drop the instance.
		/// </summary>
		public CustomExplosion()
		{
			try
			{
				// Ids are handed out in construction order from a static counter shared by all
				// instances.
				this.m_Id = CustomExplosion.m_NextId++;
				// One int per cell of a cube 2R + 1 on a side, with the centre cell at (R, R, R);
				// with R = 10 that is 21 x 21 x 21 = 9261 cells per grid.
				this.m_ExplosionGrid = new int[1 + CustomExplosion.MAX_EXPLOSION_RADIUS_x2, 1 + CustomExplosion.MAX_EXPLOSION_RADIUS_x2, 1 + CustomExplosion.MAX_EXPLOSION_RADIUS_x2];
				this.m_ExplosionVisitsGrid = new int[1 + CustomExplosion.MAX_EXPLOSION_RADIUS_x2, 1 + CustomExplosion.MAX_EXPLOSION_RADIUS_x2, 1 + CustomExplosion.MAX_EXPLOSION_RADIUS_x2];
				// Starting capacity of 20 blocks per cell; FindBlocksAtPosition doubles it when a
				// cell holds more.
				this.m_AllBlocksAtPosition = new ProjectedBlock[20];
				this.m_BlockIndexDistance = new CustomExplosion.BlockDist[20];
				// Starting capacity 4R² + 2, doubled by the propagate methods when an iteration
				// collects more blocks.
				this.m_BlocksToDamageInThisIteration = new CustomExplosion.BlockToDamage[CustomExplosion.MAX_EXPLOSION_RADIUS_x2 * CustomExplosion.MAX_EXPLOSION_RADIUS_x2 + 2];
				// Both cell-list tables are indexed by a direction mask from 0 to 63, and only the
				// origin, axis, face and octant masks get an array. In every list element 0 is not
				// a cell: its x holds the next free slot, so cells sit at 1 up to x - 1 and an
				// empty list has x = 1.
				this.m_ToVisitCells = new Vector3i[64][];
				this.m_VisitingCells = new Vector3i[64][];
				// The origin list only holds the centre cell, in slot 1 after the counter.
				this.m_ToVisitCells[CustomExplosion.ALL_DIRECTIONS] = new Vector3i[3];
				this.m_VisitingCells[CustomExplosion.ALL_DIRECTIONS] = new Vector3i[3];
				List<int> initializedMasks = new List<int>();
				List<int> groupMasks = new List<int>();
				for (int i = 0; i < 6; i++)
				{
					// Each axis mask is all flags but one, which is the mask a cell gets after one
					// straight step from the centre; a forward step clears Back and leaves 63 - 2
					// = 61.
					int axisMask = CustomExplosion.ALL_DIRECTIONS - this.m_DirectionsIntToFlag[i];
					groupMasks.Add(axisMask);
					this.m_ToVisitCells[axisMask] = new Vector3i[30];
					this.m_VisitingCells[axisMask] = new Vector3i[30];
				}
				initializedMasks.AddRange(groupMasks);
				this.m_AllAxisVisitedArraysIndex = groupMasks.ToArray();
				groupMasks.Clear();
				// Maps a single flag (1, 2, 4 up to 32) back to its index in
				// m_DirectionsIntToFlag, m_VectIntDir and m_OppDir; entries for multi-flag values
				// stay 0.
				this.m_AxisDirFlagToInt = new int[64];
				for (int i = 0; i < 6; i++)
				{
					this.m_AxisDirFlagToInt[this.m_DirectionsIntToFlag[i]] = i;
				}
				List<int> directionIndexes = new List<int>();
				// For each of the 64 masks, the direction indexes whose flags are set, so the
				// propagate loops step a cell only along its allowed directions; mask 61 gives the
				// indexes of Forward, Left, Right, Up and Down, that is 0, 5, 2, 1, 4.
				this.m_PropagationDirections = new int[64][];
				for (int i = 0; i < 64; i++)
				{
					directionIndexes.Clear();
					if ((CustomExplosion.DIR_FORWARD & i) > 0)
					{
						directionIndexes.Add(this.m_AxisDirFlagToInt[CustomExplosion.DIR_FORWARD]);
					}
					if ((CustomExplosion.DIR_BACK & i) > 0)
					{
						directionIndexes.Add(this.m_AxisDirFlagToInt[CustomExplosion.DIR_BACK]);
					}
					if ((CustomExplosion.DIR_LEFT & i) > 0)
					{
						directionIndexes.Add(this.m_AxisDirFlagToInt[CustomExplosion.DIR_LEFT]);
					}
					if ((CustomExplosion.DIR_RIGHT & i) > 0)
					{
						directionIndexes.Add(this.m_AxisDirFlagToInt[CustomExplosion.DIR_RIGHT]);
					}
					if ((CustomExplosion.DIR_UP & i) > 0)
					{
						directionIndexes.Add(this.m_AxisDirFlagToInt[CustomExplosion.DIR_UP]);
					}
					if ((CustomExplosion.DIR_DOWN & i) > 0)
					{
						directionIndexes.Add(this.m_AxisDirFlagToInt[CustomExplosion.DIR_DOWN]);
					}
					this.m_PropagationDirections[i] = directionIndexes.ToArray();
				}
				// Builds the 12 face masks, each with two flags of different axes cleared: for i =
				// 0 the four with Back cleared, for i = 1 the four with Forward cleared, and the
				// extra pairs clear Down or Up together with Left or Right. Each face list gets 2R
				// + 1 slots, counter included.
				for (int i = 0; i < 2; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						int faceMask = CustomExplosion.ALL_DIRECTIONS - this.m_OppDir[i * 3] - this.m_OrthoDir[i * 3][j];
						groupMasks.Add(faceMask);
						this.m_ToVisitCells[faceMask] = new Vector3i[CustomExplosion.MAX_EXPLOSION_RADIUS_x2 + 1];
						this.m_VisitingCells[faceMask] = new Vector3i[CustomExplosion.MAX_EXPLOSION_RADIUS_x2 + 1];
					}
					int extraFaceMask = CustomExplosion.ALL_DIRECTIONS - this.m_OppDir[1 + i * 3] - this.m_DirectionsIntToFlag[2 + i * 3];
					groupMasks.Add(extraFaceMask);
					this.m_ToVisitCells[extraFaceMask] = new Vector3i[CustomExplosion.MAX_EXPLOSION_RADIUS_x2 + 1];
					this.m_VisitingCells[extraFaceMask] = new Vector3i[CustomExplosion.MAX_EXPLOSION_RADIUS_x2 + 1];
					extraFaceMask = CustomExplosion.ALL_DIRECTIONS - this.m_OppDir[1 + i * 3] - this.m_OppDir[2 + i * 3];
					groupMasks.Add(extraFaceMask);
					this.m_ToVisitCells[extraFaceMask] = new Vector3i[CustomExplosion.MAX_EXPLOSION_RADIUS_x2 + 1];
					this.m_VisitingCells[extraFaceMask] = new Vector3i[CustomExplosion.MAX_EXPLOSION_RADIUS_x2 + 1];
				}
				initializedMasks.AddRange(groupMasks);
				this.m_AllFacesVisitedArraysIndex = groupMasks.ToArray();
				groupMasks.Clear();
				// Octant lists get (2R - 2)(2R - 1) / 2 cell slots plus the counter, or 10 plus
				// the counter when R is 2 or less; with R = 10 that is 18 x 19 / 2 = 171, so 172
				// slots.
				int octantListCapacity = 10;
				if (CustomExplosion.MAX_EXPLOSION_RADIUS > 2)
				{
					octantListCapacity = (CustomExplosion.MAX_EXPLOSION_RADIUS_x2 - 2) * (CustomExplosion.MAX_EXPLOSION_RADIUS_x2 - 1) / 2;
				}
				for (int i = 0; i < 2; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						// Clears the flag opposite direction i*3 and the opposites of two
						// neighbouring entries of m_OrthoDir, which are perpendicular to each
						// other; for i = 0, j = 0 that clears Back, Left and Up, leaving Forward,
						// Right and Down, one of the 8 octants.
						int octantMask = CustomExplosion.ALL_DIRECTIONS - this.m_OppDir[i * 3] - this.m_OppDir[this.m_AxisDirFlagToInt[this.m_OrthoDir[i * 3][j]]] - this.m_OppDir[this.m_AxisDirFlagToInt[this.m_OrthoDir[i * 3][(j + 1) % 4]]];
						groupMasks.Add(octantMask);
						this.m_ToVisitCells[octantMask] = new Vector3i[octantListCapacity + 1];
						this.m_VisitingCells[octantMask] = new Vector3i[octantListCapacity + 1];
					}
				}
				initializedMasks.AddRange(groupMasks);
				this.m_AllOctantsVisitedArraysIndex = groupMasks.ToArray();
				groupMasks.Clear();
				// Every non-origin list, whose counters PrepareExplosion and
				// PrepareNewExplosionIteration reset.
				this.m_AllInitializedVisitedArraysIndex = initializedMasks.ToArray();
				// Unit vector per mask with one component per axis whose flag is set; if both
				// flags of an axis are set the later check wins, so Back beats Forward, Right
				// beats Left and Down beats Up.
				this.m_VectFlagDir = new Vector3i[64];
				for (int k = 0; k < this.m_VectFlagDir.Length; k++)
				{
					if ((k & CustomExplosion.DIR_FORWARD) > 0)
					{
						this.m_VectFlagDir[k].z = 1;
					}
					if ((k & CustomExplosion.DIR_BACK) > 0)
					{
						this.m_VectFlagDir[k].z = -1;
					}
					if ((k & CustomExplosion.DIR_LEFT) > 0)
					{
						this.m_VectFlagDir[k].x = -1;
					}
					if ((k & CustomExplosion.DIR_RIGHT) > 0)
					{
						this.m_VectFlagDir[k].x = 1;
					}
					if ((k & CustomExplosion.DIR_UP) > 0)
					{
						this.m_VectFlagDir[k].y = 1;
					}
					if ((k & CustomExplosion.DIR_DOWN) > 0)
					{
						this.m_VectFlagDir[k].y = -1;
					}
				}
				this._isOK = true;
			}
			catch (Exception ex)
			{
				AdvLogger.LogException("Exception while creating an explosion:", ex, (LogOptions)25);
				this._isOK = false;
			}
		}

		/// <summary>
		/// Resets a pooled instance for the explosion in m_DD; NewExplosionStack calls it after
		/// setting m_DD and m_C, as it reads m_DD.Radius and m_DD.DamagePotential.
		/// </summary>
		private void PrepareExplosion()
		{
			this.m_CurrentIterationNb = 0;
			// Raising the id makes every stamp left in m_ExplosionGrid by earlier explosions
			// smaller than the current id, so all cells count as unreached without clearing the
			// grid.
			this.m_ExplosionUniqueId++;
			int[] allInitializedVisitedArraysIndex = this.m_AllInitializedVisitedArraysIndex;
			for (int i = 0; i < allInitializedVisitedArraysIndex.Length; i++)
			{
				// Empties every non-origin list in both buffers by setting its counter to 1.
				this.m_ToVisitCells[allInitializedVisitedArraysIndex[i]][0].x = 1;
				this.m_VisitingCells[allInitializedVisitedArraysIndex[i]][0].x = 1;
			}
			// Seeds the wave with the centre cell; the first PrepareNewExplosionIteration swaps
			// this list into m_VisitingCells for iteration 0.
			this.m_ToVisitCells[CustomExplosion.ALL_DIRECTIONS][1] = new Vector3i(CustomExplosion.MAX_EXPLOSION_RADIUS, CustomExplosion.MAX_EXPLOSION_RADIUS, CustomExplosion.MAX_EXPLOSION_RADIUS);
			this.m_ToVisitCells[CustomExplosion.ALL_DIRECTIONS][0].x = 2;
			this.m_BlockIndexes.Clear();
			this.m_NbBlocksToDamageInThisIteration = 0;
			this.m_NbBlocksAtPosition = 0;
			this.m_NbFrames = 0;
			this.m_TotalNbBlocksDamaged = 0;
			this.m_TotalNbBlocksNotDamaged = 0;
			this.m_TotalNbBlocksDestroyed = 0;
			this.m_TotalHealthDamaged = 0f;
			this.m_TotalHealthDestroyed = 0f;
			// With the cap, iteration k below cappedRadius reaches cells at most k + 1 <= R - 1
			// steps from the centre, inside the grid. For Radius 8.7 and R = 10: cappedRadius = 8,
			// m_Radius2 = 64, 8 unchecked iterations, and the run ends once the counter passes
			// (int)(1.414 x 8) = 11.
			int cappedRadius = Mathf.Min(CustomExplosion.MAX_EXPLOSION_RADIUS - 1, (int)this.m_DD.Radius);
			this.m_Radius2 = (float)(cappedRadius * cappedRadius);
			this.m_MaxNbIterationsToDo = cappedRadius;
			this.m_NbIterationsForFullSphere = (int)(Mathf.Sqrt(2f) * (float)this.m_MaxNbIterationsToDo);
			this.m_TotalPowerLostToAir = 0f;
			this.m_TotalPowerLostToBlast = 0f;
			this.m_TotalPowerLostToMaxDamage = 0f;
			this.m_TotalBlastPower = 0f;
			this.m_TotalNbCellsVisited = 0;
			// Applied before the air-bleed formula and before NewExplosionStack records
			// m_InitialDamagePotential, so both use the boosted value.
			this.m_DD.DamagePotential *= CustomExplosion.ExplosionBoost;
			// Percent lost per empty cell in Formula mode, fixed for the whole explosion and using
			// the uncapped radius: with reduction 1, potential 400, power 0.5, radius 4 and
			// exponent 1 it is 1 x 20 / 4 = 5 percent.
			this.m_AirBleedReductionPercentFormula = CustomExplosion.AirExplosionPowerReduction * Mathf.Pow(this.m_DD.DamagePotential, CustomExplosion.AirBleedPower) / Mathf.Pow(this.m_DD.Radius, CustomExplosion.AirBleedRadius);
		}

		/// <summary>
		/// Starts one iteration: the lists filled during the last iteration become the ones to
		/// read, and the lists read last time are emptied to receive this iteration's cells.
		/// </summary>
		private void PrepareNewExplosionIteration()
		{
			this.m_NbBlocksDamagedInThisIteration = 0;
			this.m_NbBlocksDestroyedInThisIteration = 0;
			this.m_NbBlocksNotDamagedInThisIteration = 0;
			this.m_BlockIndexes.Clear();
			this.m_NbBlocksToDamageInThisIteration = 0;
			this.m_NbCellsVisitedInIteration = 0;
			Vector3i[][] toVisitCells = this.m_ToVisitCells;
			this.m_ToVisitCells = this.m_VisitingCells;
			this.m_VisitingCells = toVisitCells;
			int[] allInitializedVisitedArraysIndex = this.m_AllInitializedVisitedArraysIndex;
			for (int i = 0; i < allInitializedVisitedArraysIndex.Length; i++)
			{
				// Only counters are reset; stale cells past a counter are overwritten as the list
				// refills. The origin list is not reset here.
				this.m_ToVisitCells[allInitializedVisitedArraysIndex[i]][0].x = 1;
			}
		}

		/// <summary>
		/// Expands every cell queued under one mask by one step along each direction the mask still
		/// allows. Unreached cells with blocks go to m_BlocksToDamageInThisIteration for
		/// DamageBlocks, and unreached empty cells cost power and are queued at once. No bounds or
		/// radius check is made, so ProcessExplosion uses it only while the iteration number is
		/// below the capped radius. Returns true when the explosion should end.
		/// </summary>
		private bool PropagateExplosionInDirections(int PropagationDirections)
		{
			// Below MIN_EXPLOSION_POWER (5) the whole explosion is treated as finished, not just
			// this list.
			if (this.m_DD.DamagePotential < CustomExplosion.MIN_EXPLOSION_POWER)
			{
				return true;
			}
			Vector3i[] cellsToVisit = this.m_VisitingCells[PropagationDirections];
			int nextFreeSlot = cellsToVisit[0].x;
			// A counter below 0 or at or past the array length is logged and ends the explosion.
			if (nextFreeSlot < 0 || nextFreeSlot >= cellsToVisit.Length)
			{
				AdvLogger.LogError("Explosion error - PropagationDirections = " + PropagationDirections.ToString() + " | CellsToVisit[0].x = " + cellsToVisit[0].x.ToString() + " | CellsToVisit.Length = " + cellsToVisit.Length.ToString(), (LogOptions)26);
				return true;
			}
			for (int i = 1; i < nextFreeSlot; i++)
			{
				int[] directionIndexes = this.m_PropagationDirections[PropagationDirections];
				for (int j = 0; j < directionIndexes.Length; j++)
				{
					int directionIndex = directionIndexes[j];
					Vector3i step = this.m_VectIntDir[directionIndex];
					Vector3i nextCell;
					nextCell.x = cellsToVisit[i].x + step.x;
					nextCell.y = cellsToVisit[i].y + step.y;
					nextCell.z = cellsToVisit[i].z + step.z;
					// Counts every step, including steps into already reached cells; these counts
					// drive the per-frame budget and the containment ratio.
					this.m_NbCellsVisitedInIteration++;
					// Subtraction binds tighter than &, so this is mask & (63 - opposite) and the
					// new cell may not step back along the axis just used; mask 61 stepping Right
					// gives 61 & 59 = 57.
					int newPropagationDirections = PropagationDirections & CustomExplosion.ALL_DIRECTIONS - this.m_OppDir[directionIndex];
					// A stamp below the current id means this explosion has not reached the cell
					// yet, so each cell is handled once per explosion, by whichever list reaches
					// it first.
					if (this.m_ExplosionGrid[nextCell.x, nextCell.y, nextCell.z] < this.m_ExplosionUniqueId)
					{
						this.m_ExplosionGrid[nextCell.x, nextCell.y, nextCell.z] = this.m_ExplosionUniqueId;
						// The visit count is reset on first arrival, replacing whatever an earlier
						// explosion left.
						this.m_ExplosionVisitsGrid[nextCell.x, nextCell.y, nextCell.z] = 0;
						Vector3i arrayPosition;
						// Grid cell to construct array position: the grid centre (R, R, R) maps
						// onto m_DD.ArrayPositionCache.
						arrayPosition.x = nextCell.x + this.m_DD.ArrayPositionCache.x - CustomExplosion.MAX_EXPLOSION_RADIUS;
						arrayPosition.y = nextCell.y + this.m_DD.ArrayPositionCache.y - CustomExplosion.MAX_EXPLOSION_RADIUS;
						arrayPosition.z = nextCell.z + this.m_DD.ArrayPositionCache.z - CustomExplosion.MAX_EXPLOSION_RADIUS;
						this.FindBlocksAtPosition(arrayPosition);
						if (this.m_NbBlocksAtPosition > 0)
						{
							// Records where this cell's group of blocks starts; ProcessExplosion
							// appends the end index, so group n spans m_BlockIndexes[n] up to
							// m_BlockIndexes[n + 1].
							this.m_BlockIndexes.Add(this.m_NbBlocksToDamageInThisIteration);
							for (int k = 0; k < this.m_NbBlocksAtPosition; k++)
							{
								this.m_BlockIndexDistance[k].Index = k;
								if (step.x != 0)
								{
									// Signed distance of each block from the cell along the travel
									// direction, smaller for blocks on the side the wave enters
									// from; main-construct blocks sit exactly at the cell and get
									// 0.
									this.m_BlockIndexDistance[k].Distance = (float)((this.m_AllBlocksAtPosition[k].mainConstructCoordinates.x - (float)arrayPosition.x) * step.x);
								}
								else if (step.y != 0)
								{
									this.m_BlockIndexDistance[k].Distance = (float)((this.m_AllBlocksAtPosition[k].mainConstructCoordinates.y - (float)arrayPosition.y) * step.y);
								}
								else
								{
									this.m_BlockIndexDistance[k].Distance = (float)((this.m_AllBlocksAtPosition[k].mainConstructCoordinates.z - (float)arrayPosition.z) * step.z);
								}
							}
							// Sorts only the filled entries, ascending, so DamageBlocks hits the
							// nearest block first and stops at the first survivor.
							Array.Sort<CustomExplosion.BlockDist>(this.m_BlockIndexDistance, 0, this.m_NbBlocksAtPosition);
							for (int l = 0; l < this.m_NbBlocksAtPosition; l++)
							{
								if (this.m_NbBlocksToDamageInThisIteration >= this.m_BlocksToDamageInThisIteration.Length)
								{
									// Doubles the buffer and copies only the filled part.
									CustomExplosion.BlockToDamage[] grownBlocksToDamage = new CustomExplosion.BlockToDamage[this.m_BlocksToDamageInThisIteration.Length * 2];
									Array.Copy(this.m_BlocksToDamageInThisIteration, grownBlocksToDamage, this.m_NbBlocksToDamageInThisIteration);
									this.m_BlocksToDamageInThisIteration = grownBlocksToDamage;
								}
								// Every block of the cell stores the same step, new mask and grid
								// cell; the cell itself is queued later by DamageBlocks, and only
								// if its blocks give way.
								this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].Block = this.m_AllBlocksAtPosition[this.m_BlockIndexDistance[l].Index].theBlock;
								this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].ExplosionDirection = step;
								this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].PropagationDirection = newPropagationDirections;
								this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].CellPosition.x = nextCell.x;
								this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].CellPosition.y = nextCell.y;
								this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].CellPosition.z = nextCell.z;
								this.m_NbBlocksToDamageInThisIteration++;
							}
						}
						else
						{
							// An empty cell costs power by AirBleedType. Constant subtracts a flat
							// amount and drops to 0 below 5; Percent keeps (100 - reduction)
							// percent, so 2 turns 100 into 98. Formula uses the rate from
							// PrepareExplosion.
							float damagePotential = this.m_DD.DamagePotential;
							switch (CustomExplosion.AirBleedType)
							{
							case AirBleed.Constant:
								this.m_DD.DamagePotential -= CustomExplosion.AirExplosionPowerReduction;
								if (this.m_DD.DamagePotential < CustomExplosion.MIN_EXPLOSION_POWER)
								{
									this.m_DD.DamagePotential = 0f;
								}
								break;
							case AirBleed.Percent:
								this.m_DD.DamagePotential *= 1f - CustomExplosion.AirExplosionPowerReduction / 100f;
								break;
							case AirBleed.Formula:
								this.m_DD.DamagePotential *= 1f - this.m_AirBleedReductionPercentFormula / 100f;
								break;
							}
							// Records exactly what this cell cost.
							this.m_TotalPowerLostToAir += damagePotential - this.m_DD.DamagePotential;
							// Empty cells spread on at once: they go into next iteration's list
							// for the new mask.
							Vector3i[] nextCellsToVisit = this.m_ToVisitCells[newPropagationDirections];
							int nextListFreeSlot = nextCellsToVisit[0].x;
							if (nextListFreeSlot < 0 || nextListFreeSlot >= nextCellsToVisit.Length)
							{
								AdvLogger.LogError("Explosion error - NewPropagationDirections = " + newPropagationDirections.ToString() + " | NextCellsToVisit[0].x = " + nextCellsToVisit[0].x.ToString() + " | NextCellsToVisit.Length = " + nextCellsToVisit.Length.ToString(), (LogOptions)26);
							}
							else
							{
								nextCellsToVisit[nextListFreeSlot].x = nextCell.x;
								nextCellsToVisit[nextListFreeSlot].y = nextCell.y;
								nextCellsToVisit[nextListFreeSlot].z = nextCell.z;
								nextCellsToVisit[0].x++;
							}
						}
					}
					// Counted for reached and unreached cells alike, so a cell's count is the
					// number of neighbouring steps into it. Block cells collect all their steps of
					// this iteration before DamageBlocks reads the count.
					this.m_ExplosionVisitsGrid[nextCell.x, nextCell.y, nextCell.z]++;
				}
			}
			return false;
		}

		/// <summary>
		/// Same expansion as PropagateExplosionInDirections, but a new cell must lie inside the
		/// grid and within the capped sphere; cells failing either test are neither visited nor
		/// counted. ProcessExplosion uses it from iteration cappedRadius on, when cells can reach
		/// the sphere's edge.
		/// </summary>
		private bool PropagateExplosionInDirectionsWithDistanceCheck(int PropagationDirections)
		{
			if (this.m_DD.DamagePotential < CustomExplosion.MIN_EXPLOSION_POWER)
			{
				return true;
			}
			Vector3i[] cellsToVisit = this.m_VisitingCells[PropagationDirections];
			int nextFreeSlot = cellsToVisit[0].x;
			if (nextFreeSlot < 0 || nextFreeSlot >= cellsToVisit.Length)
			{
				AdvLogger.LogError("Explosion error - PropagationDirections = " + PropagationDirections.ToString() + " | CellsToVisit[0].x = " + cellsToVisit[0].x.ToString() + " | CellsToVisit.Length = " + cellsToVisit.Length.ToString(), (LogOptions)26);
				return true;
			}
			for (int i = 1; i < nextFreeSlot; i++)
			{
				int[] directionIndexes = this.m_PropagationDirections[PropagationDirections];
				for (int j = 0; j < directionIndexes.Length; j++)
				{
					int directionIndex = directionIndexes[j];
					Vector3i step = this.m_VectIntDir[directionIndex];
					Vector3i nextCell;
					nextCell.x = cellsToVisit[i].x + step.x;
					nextCell.y = cellsToVisit[i].y + step.y;
					nextCell.z = cellsToVisit[i].z + step.z;
					if (nextCell.x <= CustomExplosion.MAX_EXPLOSION_RADIUS_x2 && nextCell.x >= 0 && nextCell.y <= CustomExplosion.MAX_EXPLOSION_RADIUS_x2 && nextCell.y >= 0 && nextCell.z <= CustomExplosion.MAX_EXPLOSION_RADIUS_x2 && nextCell.z >= 0)
					{
						Vector3i position;
						position.x = nextCell.x - CustomExplosion.MAX_EXPLOSION_RADIUS;
						position.y = nextCell.y - CustomExplosion.MAX_EXPLOSION_RADIUS;
						position.z = nextCell.z - CustomExplosion.MAX_EXPLOSION_RADIUS;
						// With m_Radius2 = 64, offset (5, 5, 3) gives 25 + 25 + 9 = 59 and is
						// kept, while (6, 5, 3) gives 70 and is dropped.
						if (position.sqrMagnitude <= this.m_Radius2)
						{
							this.m_NbCellsVisitedInIteration++;
							int newPropagationDirections = PropagationDirections & CustomExplosion.ALL_DIRECTIONS - this.m_OppDir[directionIndex];
							if (this.m_ExplosionGrid[nextCell.x, nextCell.y, nextCell.z] < this.m_ExplosionUniqueId)
							{
								this.m_ExplosionGrid[nextCell.x, nextCell.y, nextCell.z] = this.m_ExplosionUniqueId;
								this.m_ExplosionVisitsGrid[nextCell.x, nextCell.y, nextCell.z] = 0;
								// The same offset, now taken from the blast's array position,
								// gives the construct array position.
								position.x += this.m_DD.ArrayPositionCache.x;
								position.y += this.m_DD.ArrayPositionCache.y;
								position.z += this.m_DD.ArrayPositionCache.z;
								this.FindBlocksAtPosition(position);
								if (this.m_NbBlocksAtPosition > 0)
								{
									this.m_BlockIndexes.Add(this.m_NbBlocksToDamageInThisIteration);
									for (int k = 0; k < this.m_NbBlocksAtPosition; k++)
									{
										this.m_BlockIndexDistance[k].Index = k;
										if (step.x != 0)
										{
											this.m_BlockIndexDistance[k].Distance = (float)((this.m_AllBlocksAtPosition[k].mainConstructCoordinates.x - (float)position.x) * step.x);
										}
										else if (step.y != 0)
										{
											this.m_BlockIndexDistance[k].Distance = (float)((this.m_AllBlocksAtPosition[k].mainConstructCoordinates.y - (float)position.y) * step.y);
										}
										else
										{
											this.m_BlockIndexDistance[k].Distance = (float)((this.m_AllBlocksAtPosition[k].mainConstructCoordinates.z - (float)position.z) * step.z);
										}
									}
									Array.Sort<CustomExplosion.BlockDist>(this.m_BlockIndexDistance, 0, this.m_NbBlocksAtPosition);
									for (int l = 0; l < this.m_NbBlocksAtPosition; l++)
									{
										if (this.m_NbBlocksToDamageInThisIteration >= this.m_BlocksToDamageInThisIteration.Length)
										{
											CustomExplosion.BlockToDamage[] grownBlocksToDamage = new CustomExplosion.BlockToDamage[this.m_BlocksToDamageInThisIteration.Length * 2];
											Array.Copy(this.m_BlocksToDamageInThisIteration, grownBlocksToDamage, this.m_NbBlocksToDamageInThisIteration);
											this.m_BlocksToDamageInThisIteration = grownBlocksToDamage;
										}
										this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].Block = this.m_AllBlocksAtPosition[this.m_BlockIndexDistance[l].Index].theBlock;
										this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].ExplosionDirection = step;
										this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].PropagationDirection = newPropagationDirections;
										this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].CellPosition.x = nextCell.x;
										this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].CellPosition.y = nextCell.y;
										this.m_BlocksToDamageInThisIteration[this.m_NbBlocksToDamageInThisIteration].CellPosition.z = nextCell.z;
										this.m_NbBlocksToDamageInThisIteration++;
									}
								}
								else
								{
									float damagePotential = this.m_DD.DamagePotential;
									switch (CustomExplosion.AirBleedType)
									{
									case AirBleed.Constant:
										this.m_DD.DamagePotential -= CustomExplosion.AirExplosionPowerReduction;
										if (this.m_DD.DamagePotential < CustomExplosion.MIN_EXPLOSION_POWER)
										{
											this.m_DD.DamagePotential = 0f;
										}
										break;
									case AirBleed.Percent:
										this.m_DD.DamagePotential *= 1f - CustomExplosion.AirExplosionPowerReduction / 100f;
										break;
									case AirBleed.Formula:
										this.m_DD.DamagePotential *= 1f - this.m_AirBleedReductionPercentFormula / 100f;
										break;
									}
									this.m_TotalPowerLostToAir += damagePotential - this.m_DD.DamagePotential;
									Vector3i[] nextCellsToVisit = this.m_ToVisitCells[newPropagationDirections];
									int nextListFreeSlot = nextCellsToVisit[0].x;
									if (nextListFreeSlot < 0 || nextListFreeSlot >= nextCellsToVisit.Length)
									{
										AdvLogger.LogError("Explosion error - NewPropagationDirections = " + newPropagationDirections.ToString() + " | NextCellsToVisit[0].x = " + nextCellsToVisit[0].x.ToString() + " | NextCellsToVisit.Length = " + nextCellsToVisit.Length.ToString(), (LogOptions)26);
									}
									else
									{
										nextCellsToVisit[nextListFreeSlot].x = nextCell.x;
										nextCellsToVisit[nextListFreeSlot].y = nextCell.y;
										nextCellsToVisit[nextListFreeSlot].z = nextCell.z;
										nextCellsToVisit[0].x++;
									}
								}
							}
							this.m_ExplosionVisitsGrid[nextCell.x, nextCell.y, nextCell.z]++;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Damages the blocks gathered this iteration, cell by cell, nearest block first, and
		/// returns true when the remaining power falls below MIN_EXPLOSION_POWER after a destroyed
		/// block. A surviving block stops its cell. A cell whose last block is destroyed, or whose
		/// block is missing or dead, is queued in m_ToVisitCells under its mask, so the wave goes
		/// on through it next iteration.
		/// </summary>
		private bool DamageBlocks()
		{
			if (EnumContainmentType.AllIterations == CustomExplosion.ContainmentType)
			{
				// AllIterations uses blocks met per cell visited over the earlier iterations, as
				// this iteration's totals are added only afterwards; 30 blocks over 120 cells
				// gives 1.25, and no cells yet gives 1.
				this.m_DD.ExtraDamageDueToContainment = 1f + ((this.m_TotalNbCellsVisited > 0) ? ((float)(this.m_TotalNbBlocksDamaged + this.m_TotalNbBlocksNotDamaged + this.m_TotalNbBlocksDestroyed) / (float)this.m_TotalNbCellsVisited) : 0f);
			}
			else if (EnumContainmentType.LastIteration == CustomExplosion.ContainmentType)
			{
				this.m_DD.ExtraDamageDueToContainment = 1f + (float)(this.m_NbBlocksDamagedInThisIteration + this.m_NbBlocksNotDamagedInThisIteration + this.m_NbBlocksDestroyedInThisIteration) / (float)this.m_NbCellsVisitedInIteration;
			}
			else
			{
				this.m_DD.ExtraDamageDueToContainment = 1f;
			}
			// Flak stops at the first surviving block without counting it or refunding any power.
			bool isFlak = this.m_DD.IsFlak;
			// Count - 1 because the last entry is the end index, not a group start; with no groups
			// the list is empty and the loop is skipped.
			for (int i = 0; i < this.m_BlockIndexes.Count - 1; i++)
			{
				for (int j = this.m_BlockIndexes[i]; j < this.m_BlockIndexes[i + 1]; j++)
				{
					CustomExplosion.BlockToDamage blockToDamage = this.m_BlocksToDamageInThisIteration[j];
					Block block = blockToDamage.Block;
					if (null != block && block.IsAlive)
					{
						float damagePotential = this.m_DD.DamagePotential;
						float currentHealth = block.GetCurrentHealth();
						// Armour class and block size go into the shared damage description just
						// before this block's ApplyDamage, so they are set per block.
						this.m_DD.ArmourClassOverrideDueToStackedArmour = block.GetEffectiveArmourClassForExplosionResistanceInAGivenDirection(blockToDamage.ExplosionDirection);
						int visitCount = this.m_ExplosionVisitsGrid[blockToDamage.CellPosition.x, blockToDamage.CellPosition.y, blockToDamage.CellPosition.z];
						this.m_DD.BlockSize = block.item.SizeInfo.ArrayPositionsUsed;
						if (CustomExplosion.IsHitBlocksSeveralTimes)
						{
							float damageScale = (float)visitCount;
							// Expected number of neighbouring steps into the cell is 3 minus the
							// coordinates equal to the centre, at least 1: an axis cell expects 1,
							// a face cell 2, an octant cell 3. The scale is 3 x visits / expected,
							// so an axis cell reached once gets 3 and an octant cell reached twice
							// gets 2.
							int expectedNeighbours = Mathf.Max(1, 3 - ((CustomExplosion.MAX_EXPLOSION_RADIUS == blockToDamage.CellPosition.x) ? 1 : 0) - ((CustomExplosion.MAX_EXPLOSION_RADIUS == blockToDamage.CellPosition.y) ? 1 : 0) - ((CustomExplosion.MAX_EXPLOSION_RADIUS == blockToDamage.CellPosition.z) ? 1 : 0));
							damageScale = damageScale * 3f / (float)expectedNeighbours;
							this.m_DD.DamagePotential *= damageScale;
							block.ApplyDamage(this.m_DD);
							// Only the power the scaled hit used is taken from the unscaled
							// potential: start 100, scale 2 gives 200, ApplyDamage leaves 150, so
							// 100 - (200 - 150) = 50 remains; a negative result is clamped to 0.
							this.m_DD.DamagePotential = damagePotential - (damageScale * damagePotential - this.m_DD.DamagePotential);
							if (this.m_DD.DamagePotential < 0f)
							{
								this.m_DD.DamagePotential = 0f;
							}
						}
						else
						{
							block.ApplyDamage(this.m_DD);
						}
						// An extra share of the power just spent is lost, scaled by
						// m_DD.m_FullDamageRatio and by ExtraEnergyLostOnBlockDestroyed - 1:
						// spending 40 with ratio 0.5 and factor 1.5 costs 40 x 0.5 x 0.5 = 10
						// more. A factor below 1 makes this negative and adds power back.
						float extraPowerLost = (damagePotential - this.m_DD.DamagePotential) * this.m_DD.m_FullDamageRatio * (CustomExplosion.ExtraEnergyLostOnBlockDestroyed - 1f);
						this.m_TotalPowerLostToMaxDamage += extraPowerLost;
						this.m_DD.DamagePotential -= extraPowerLost;
						if (this.m_DD.DamagePotential < 0f)
						{
							this.m_DD.DamagePotential = 0f;
						}
						// A positive HealthLeft means the block survived; the break skips the
						// deeper blocks of this cell, and this block does not queue the cell for
						// further spread.
						if (this.m_DD.HealthLeft > 0f)
						{
							if (isFlak)
							{
								break;
							}
							float blastRefund;
							// Unchanged health counts as not damaged; either way part of the power
							// spent is refunded by a percentage, so 40 spent at 25 percent refunds
							// 10. m_TotalPowerLostToBlast then takes the net cost after the
							// refund.
							if (block.GetCurrentHealth() == currentHealth)
							{
								this.m_NbBlocksNotDamagedInThisIteration++;
								this.m_TotalNbBlocksNotDamaged++;
								blastRefund = (damagePotential - this.m_DD.DamagePotential) * (CustomExplosion.NonDamagedBlocksBlastPercent / 100f);
							}
							else
							{
								this.m_NbBlocksDamagedInThisIteration++;
								this.m_TotalNbBlocksDamaged++;
								this.m_TotalHealthDamaged += currentHealth - this.m_DD.HealthLeft;
								blastRefund = (damagePotential - this.m_DD.DamagePotential) * (CustomExplosion.NonDestroyedBlocksBlastPercent / 100f);
							}
							if (blastRefund < 0f)
							{
								blastRefund = 0f;
							}
							this.m_TotalBlastPower += blastRefund;
							this.m_DD.DamagePotential += blastRefund;
							this.m_TotalPowerLostToBlast += damagePotential - this.m_DD.DamagePotential;
							break;
						}
						// Destroyed: the block's whole pre-hit health counts as destroyed health.
						this.m_NbBlocksDestroyedInThisIteration++;
						this.m_TotalNbBlocksDestroyed++;
						this.m_TotalHealthDestroyed += currentHealth;
						if (i + 1 >= this.m_BlockIndexes.Count)
						{
							AdvLogger.LogError("Index out of bounds for 'm_BlockIndexes' in 'CustomExplosion.DamageBlocks()'. Index=" + (i + 1).ToString() + " | Size=" + this.m_BlockIndexes.Count.ToString(), (LogOptions)26);
						}
						// Only the deepest block of the cell queues the cell, so a cell whose
						// blocks all fall is queued once, with the mask it was reached with.
						if (j == this.m_BlockIndexes[i + 1] - 1)
						{
							Vector3i[] cellsToVisit = this.m_ToVisitCells[blockToDamage.PropagationDirection];
							int nextFreeSlot = cellsToVisit[0].x;
							if (nextFreeSlot < 0 || nextFreeSlot >= cellsToVisit.Length)
							{
								AdvLogger.LogError("Explosion error - CurrentBlocktoDamage.PropagationDirection = " + blockToDamage.PropagationDirection.ToString() + " | CellsToVisit[0].x = " + cellsToVisit[0].x.ToString() + " | CellsToVisit.Length = " + cellsToVisit.Length.ToString(), (LogOptions)26);
							}
							else
							{
								cellsToVisit[nextFreeSlot].x = blockToDamage.CellPosition.x;
								cellsToVisit[nextFreeSlot].y = blockToDamage.CellPosition.y;
								cellsToVisit[nextFreeSlot].z = blockToDamage.CellPosition.z;
								cellsToVisit[0].x++;
							}
						}
						// Only a destroyed block ends the explosion here; after a survivor the
						// remaining cells are still processed and the next propagate call ends the
						// run.
						if (this.m_DD.DamagePotential < CustomExplosion.MIN_EXPLOSION_POWER)
						{
							this.m_DD.DamagePotential = 0f;
							return true;
						}
					}
					else
					{
						// A null or dead block absorbs no power, and its cell is queued so the
						// wave continues through it.
						Vector3i[] cellsToVisit = this.m_ToVisitCells[blockToDamage.PropagationDirection];
						int nextFreeSlot = cellsToVisit[0].x;
						if (nextFreeSlot < 0 || nextFreeSlot >= cellsToVisit.Length)
						{
							AdvLogger.LogError("Explosion error - NewPropagationDirections = " + blockToDamage.PropagationDirection.ToString() + " | CellsToVisit[0].x = " + cellsToVisit[0].x.ToString() + " | CellsToVisit.Length = " + cellsToVisit.Length.ToString(), (LogOptions)26);
						}
						else
						{
							cellsToVisit[nextFreeSlot].x = blockToDamage.CellPosition.x;
							cellsToVisit[nextFreeSlot].y = blockToDamage.CellPosition.y;
							cellsToVisit[nextFreeSlot].z = blockToDamage.CellPosition.z;
							cellsToVisit[0].x++;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Builds the shared pool once, and later calls do nothing. It drains every instance the
		/// new pool offers and stores back only those whose constructor succeeded, so instances
		/// with IsOK false are dropped.
		/// </summary>
		public static void CreateExplosionsPool()
		{
			if (CustomExplosion.m_ExplosionsPool == null)
			{
				CustomExplosion.m_ExplosionsPool = new ObjectsPool<CustomExplosion>(CustomExplosion.INITIAL_NB_CUSTOM_EXPLOSION_IN_POOL);
				List<CustomExplosion> builtExplosions = new List<CustomExplosion>();
				while (CustomExplosion.m_ExplosionsPool.AvailableObjectsInPool > 0)
				{
					CustomExplosion customExplosion = CustomExplosion.m_ExplosionsPool.Get();
					if (customExplosion.IsOK)
					{
						builtExplosions.Add(customExplosion);
					}
				}
				foreach (CustomExplosion explosion in builtExplosions)
				{
					CustomExplosion.m_ExplosionsPool.Store(explosion);
				}
				builtExplosions.Clear();
			}
		}

		/// <summary>
		/// Requires CreateExplosionsPool to have run; until then m_ExplosionsPool is null and this
		/// throws NullReferenceException.
		/// </summary>
		public static bool CanGenerateNewExplosion()
		{
			return CustomExplosion.m_ExplosionsPool.AvailableObjectsInPool > 0;
		}

		/// <summary>
		/// Starts an explosion on a construct and returns a pooled instance ready for
		/// ProcessExplosion. Returns null when the blast point lies outside the construct and
		/// moving it inside leaves a negative radius.
		/// </summary>
		public static CustomExplosion NewExplosionStack(MainConstruct TheMainConstruct, ExplosionDamageDescription DD)
		{
			// A blast outside the bounds is moved into the array and its radius reduced by
			// BoundingBoxAdjustments; both changes are written to DD.
			if (!TheMainConstruct.IsInFullBoundsIncludingSCs(DD.ArrayPositionCache))
			{
				DD.ArrayPositionCache = BoundingBoxAdjustments.MoveToArrayAndReduceRadius(TheMainConstruct, DD.ArrayPositionCache, DD);
				if (DD.Radius < 0f)
				{
					return null;
				}
			}
			CustomExplosion customExplosion = CustomExplosion.m_ExplosionsPool.Get();
			customExplosion.m_DD = DD;
			customExplosion.m_C = TheMainConstruct;
			// The list is reused across explosions, so it is cleared before
			// GetSubConstructsBelowUs fills it.
			customExplosion.m_AllSubConstructsToCheck.Clear();
			customExplosion.m_C.AllBasicsRestricted.GetSubConstructsBelowUs(customExplosion.m_AllSubConstructsToCheck);
			// Walks backwards so RemoveAt does not shift entries not yet checked. Subconstructs
			// whose bounding box is farther from DD.Position than the radius are dropped, so
			// FindBlocksAtPosition never queries them.
			for (int i = customExplosion.m_AllSubConstructsToCheck.Count - 1; i >= 0; i--)
			{
				if (customExplosion.m_AllSubConstructsToCheck[i].AABB.ShortestDistanceFromPoint(DD.Position) > DD.Radius)
				{
					customExplosion.m_AllSubConstructsToCheck.RemoveAt(i);
				}
			}
			customExplosion.PrepareExplosion();
			// Recorded after PrepareExplosion, so it includes ExplosionBoost.
			customExplosion.m_InitialDamagePotential = customExplosion.m_DD.DamagePotential;
			return customExplosion;
		}

		/// <summary>
		/// Returns the instance to the pool without finishing the explosion; the caller must stop
		/// calling ProcessExplosion on it.
		/// </summary>
		public void ForceStop()
		{
			CustomExplosion.m_ExplosionsPool.Store(this);
		}

		/// <summary>
		/// Runs whole iterations until the explosion finishes or this frame's cell budget is spent,
		/// and returns true when finished, in which case the instance is already back in the pool.
		/// The budget is checked before each iteration, so the last one can overrun it.
		/// </summary>
		public bool ProcessExplosion(int NbSimultaneousExplosions)
		{
			bool finished = false;
			int cellsVisitedThisFrame = 0;
			this.m_NbFrames++;
			// The 20000 cells per frame are split evenly, so 4 simultaneous explosions get 5000
			// each; 0 gives an infinite float budget and the explosion runs to completion in this
			// frame.
			float cellBudget = 20000f / (float)NbSimultaneousExplosions;
			while (!finished && (float)cellsVisitedThisFrame < cellBudget)
			{
				this.PrepareNewExplosionIteration();
				// Iteration 0 expands the centre cell in all six directions.
				if (this.m_CurrentIterationNb == 0)
				{
					finished = this.PropagateExplosionInDirections(CustomExplosion.ALL_DIRECTIONS);
				}
				else if (this.m_CurrentIterationNb < this.m_MaxNbIterationsToDo)
				{
					// Below the capped radius every reached cell lies inside the sphere, so
					// octants, faces and axes are expanded unchecked, octants first; the first
					// list that reports finished stops the rest.
					for (int i = 0; i < this.m_AllOctantsVisitedArraysIndex.Length; i++)
					{
						finished = this.PropagateExplosionInDirections(this.m_AllOctantsVisitedArraysIndex[i]);
						if (finished)
						{
							break;
						}
					}
					if (!finished)
					{
						for (int j = 0; j < this.m_AllFacesVisitedArraysIndex.Length; j++)
						{
							finished = this.PropagateExplosionInDirections(this.m_AllFacesVisitedArraysIndex[j]);
							if (finished)
							{
								break;
							}
						}
						if (!finished)
						{
							for (int k = 0; k < this.m_AllAxisVisitedArraysIndex.Length; k++)
							{
								finished = this.PropagateExplosionInDirections(this.m_AllAxisVisitedArraysIndex[k]);
								if (finished)
								{
									break;
								}
							}
						}
					}
				}
				else
				{
					// From the capped radius on, cells are checked against the grid and sphere.
					// Axis lists are left out, since every step from an axis cell lands more than
					// r from the centre.
					for (int l = 0; l < this.m_AllOctantsVisitedArraysIndex.Length; l++)
					{
						finished = this.PropagateExplosionInDirectionsWithDistanceCheck(this.m_AllOctantsVisitedArraysIndex[l]);
						if (finished)
						{
							break;
						}
					}
					if (!finished)
					{
						for (int m = 0; m < this.m_AllFacesVisitedArraysIndex.Length; m++)
						{
							finished = this.PropagateExplosionInDirectionsWithDistanceCheck(this.m_AllFacesVisitedArraysIndex[m]);
							if (finished)
							{
								break;
							}
						}
					}
				}
				// Closes the last block group with the end index so DamageBlocks can read each
				// group as a start and end pair; with no groups nothing is added.
				if (this.m_BlockIndexes.Count > 0)
				{
					this.m_BlockIndexes.Add(this.m_NbBlocksToDamageInThisIteration);
				}
				// Damage runs after all lists are expanded, so every block cell's visit count is
				// complete for this iteration.
				finished |= this.DamageBlocks();
				this.m_TotalNbCellsVisited += this.m_NbCellsVisitedInIteration;
				cellsVisitedThisFrame += this.m_NbCellsVisitedInIteration;
				this.m_CurrentIterationNb++;
				// Hard stop: with capped radius 8 the run ends once the counter passes 11, even if
				// cells are still queued.
				if (this.m_CurrentIterationNb > this.m_NbIterationsForFullSphere)
				{
					finished = true;
				}
			}
			if (finished)
			{
				CustomExplosion.m_ExplosionsPool.Store(this);
			}
			return finished;
		}

		/// <summary>
		/// Collects the blocks at one construct array position and sets m_NbBlocksAtPosition. The
		/// main construct's block comes first, if present and alive, at exactly that position; then
		/// come whatever blocks each listed subconstruct's projection returns there, with their own
		/// main-construct coordinates.
		/// </summary>
		private void FindBlocksAtPosition(Vector3i CurrentArrayPosToCheck)
		{
			this.m_NbBlocksAtPosition = 0;
			if (this.m_C.AllBasicsRestricted.InBounds(CurrentArrayPosToCheck))
			{
				Block block = this.m_C.AllBasicsRestricted[CurrentArrayPosToCheck.x, CurrentArrayPosToCheck.y, CurrentArrayPosToCheck.z];
				if (null != block && block.IsAlive)
				{
					this.m_AllBlocksAtPosition[this.m_NbBlocksAtPosition].mainConstructCoordinates = (Vector3)CurrentArrayPosToCheck;
					this.m_AllBlocksAtPosition[this.m_NbBlocksAtPosition].theBlock = block;
					this.m_NbBlocksAtPosition++;
				}
			}
			for (int i = 0; i < this.m_AllSubConstructsToCheck.Count; i++)
			{
				SubConstruct subConstruct = this.m_AllSubConstructsToCheck[i];
				if (subConstruct == null)
				{
					AdvLogger.LogError("'m_AllSubConstructsToCheck[i]' is null in 'CustomExplosion.FindBlocksAtPosition()'", (LogOptions)26);
				}
				ISubConstructableProjection subConstructableProjection = subConstruct.Projection;
				if (subConstructableProjection == null)
				{
					AdvLogger.LogError("'m_AllSubConstructsToCheck[i].Projection' is null in 'CustomExplosion.FindBlocksAtPosition()'", (LogOptions)26);
				}
				IMultiBlocksStorage theMultiBlocksArray = subConstructableProjection.TheMultiBlocksArray;
				if (theMultiBlocksArray == null)
				{
					AdvLogger.LogError("'m_AllSubConstructsToCheck[i].Projection.TheMultiBlocksArray' is null in 'CustomExplosion.FindBlocksAtPosition()'", (LogOptions)26);
				}
				// TempBlocksAtPosition is passed by ref, so GetBlocks may replace it with another
				// array; only the first blockCount entries are read.
				int blockCount = theMultiBlocksArray.GetBlocks(CurrentArrayPosToCheck.x, CurrentArrayPosToCheck.y, CurrentArrayPosToCheck.z, ref this.TempBlocksAtPosition);
				for (int j = 0; j < blockCount; j++)
				{
					// Both buffers grow together. m_BlockIndexDistance gets twice the new block
					// capacity, so it stays at least as long as m_AllBlocksAtPosition for the sort
					// in the propagate methods.
					if (this.m_NbBlocksAtPosition >= this.m_AllBlocksAtPosition.Length)
					{
						ProjectedBlock[] grownBlocksAtPosition = new ProjectedBlock[this.m_AllBlocksAtPosition.Length * 2];
						Array.Copy(this.m_AllBlocksAtPosition, grownBlocksAtPosition, this.m_NbBlocksAtPosition);
						this.m_AllBlocksAtPosition = grownBlocksAtPosition;
						CustomExplosion.BlockDist[] grownBlockDistances = new CustomExplosion.BlockDist[this.m_AllBlocksAtPosition.Length * 2];
						Array.Copy(this.m_BlockIndexDistance, grownBlockDistances, this.m_NbBlocksAtPosition);
						this.m_BlockIndexDistance = grownBlockDistances;
					}
					this.m_AllBlocksAtPosition[this.m_NbBlocksAtPosition] = this.TempBlocksAtPosition[j];
					this.m_NbBlocksAtPosition++;
				}
			}
		}

		/// <summary>
		/// Start index of each cell's group in m_BlocksToDamageInThisIteration, plus a closing end
		/// index once ProcessExplosion adds it.
		/// </summary>
		private List<int> m_BlockIndexes = new List<int>();

		/// <summary>
		/// R in these comments: grid half-size, copied once at type initialisation.
		/// </summary>
		private static readonly int MAX_EXPLOSION_RADIUS = CustomExplosion.MaxExplosionRadius;

		private static readonly int MAX_EXPLOSION_RADIUS_x2 = 2 * CustomExplosion.MaxExplosionRadius;

		public static readonly CustomExplosion.BlockToDamageComparer TheBlockToDamageComparer = new CustomExplosion.BlockToDamageComparer();

		private static ObjectsPool<CustomExplosion> m_ExplosionsPool = null;

		/// <summary>
		/// Stamp written into m_ExplosionGrid for cells the current explosion reaches; it rises by
		/// one per explosion.
		/// </summary>
		private int m_ExplosionUniqueId = 0;

		private static int m_NextId = 0;

		/// <summary>
		/// m_DirectionsIntToFlag, m_VectIntDir and m_OppDir share one index order: 0 Forward, 1 Up,
		/// 2 Right, 3 Back, 4 Down, 5 Left. Index i + 3 is the opposite of i, and m_OppDir[i] is
		/// the flag of the direction opposite to m_VectIntDir[i].
		/// </summary>
		private int[] m_DirectionsIntToFlag = new int[]
		{
			CustomExplosion.DIR_FORWARD,
			CustomExplosion.DIR_UP,
			CustomExplosion.DIR_RIGHT,
			CustomExplosion.DIR_BACK,
			CustomExplosion.DIR_DOWN,
			CustomExplosion.DIR_LEFT
		};

		private Vector3i[] m_VectIntDir = new Vector3i[]
		{
			Vector3i.forward,
			Vector3i.up,
			Vector3i.right,
			Vector3i.back,
			Vector3i.down,
			Vector3i.left
		};

		/// <summary>
		/// For each direction index, the four perpendicular flags in cyclic order, so neighbouring
		/// entries, last with first included, are perpendicular to each other; the constructor
		/// pairs them to build octant masks. Rows 3 to 5 repeat rows 0 to 2.
		/// </summary>
		private int[][] m_OrthoDir = new int[][]
		{
			new int[]
			{
				CustomExplosion.DIR_RIGHT,
				CustomExplosion.DIR_DOWN,
				CustomExplosion.DIR_LEFT,
				CustomExplosion.DIR_UP
			},
			new int[]
			{
				CustomExplosion.DIR_RIGHT,
				CustomExplosion.DIR_BACK,
				CustomExplosion.DIR_LEFT,
				CustomExplosion.DIR_FORWARD
			},
			new int[]
			{
				CustomExplosion.DIR_BACK,
				CustomExplosion.DIR_DOWN,
				CustomExplosion.DIR_FORWARD,
				CustomExplosion.DIR_UP
			},
			new int[]
			{
				CustomExplosion.DIR_RIGHT,
				CustomExplosion.DIR_DOWN,
				CustomExplosion.DIR_LEFT,
				CustomExplosion.DIR_UP
			},
			new int[]
			{
				CustomExplosion.DIR_RIGHT,
				CustomExplosion.DIR_BACK,
				CustomExplosion.DIR_LEFT,
				CustomExplosion.DIR_FORWARD
			},
			new int[]
			{
				CustomExplosion.DIR_BACK,
				CustomExplosion.DIR_DOWN,
				CustomExplosion.DIR_FORWARD,
				CustomExplosion.DIR_UP
			}
		};

		private int[] m_OppDir = new int[]
		{
			CustomExplosion.DIR_BACK,
			CustomExplosion.DIR_DOWN,
			CustomExplosion.DIR_LEFT,
			CustomExplosion.DIR_FORWARD,
			CustomExplosion.DIR_UP,
			CustomExplosion.DIR_RIGHT
		};

		/// <summary>
		/// Subconstructs within the blast radius, filled by NewExplosionStack and read by
		/// FindBlocksAtPosition.
		/// </summary>
		private List<SubConstruct> m_AllSubConstructsToCheck = new List<SubConstruct>();

		/// <summary>
		/// Squared capped radius in cells, used by the distance-checked propagation.
		/// </summary>
		private float m_Radius2 = 0f;

		private bool _isOK = false;

		private float m_InitialDamagePotential = 0f;

		/// <summary>
		/// Scratch array handed by ref to GetBlocks.
		/// </summary>
		private ProjectedBlock[] TempBlocksAtPosition = new ProjectedBlock[20];

		private MainConstruct m_C;

		private float m_TotalBlastPower;

		private ExplosionDamageDescription m_DD;

		/// <summary>
		/// Power taken by empty cells through air bleed.
		/// </summary>
		private float m_TotalPowerLostToAir;

		private float m_TotalPowerLostToBlast;

		private float m_TotalPowerLostToMaxDamage;

		private int m_NbCellsVisitedInIteration;

		private int m_TotalNbCellsVisited;

		/// <summary>
		/// Below this remaining power the explosion ends, and the Constant air bleed drops the
		/// power straight to 0.
		/// </summary>
		private const float MIN_EXPLOSION_POWER = 5f;

		private float m_AirBleedReductionPercentFormula;

		private int m_MaxNbIterationsToDo;

		private int m_NbIterationsForFullSphere;

		private int m_CurrentIterationNb;

		private const int INITIAL_NB_CUSTOM_EXPLOSION_IN_POOL = 50;

		private const int MAX_NB_CELLS_VISITED_PER_FRAME = 10000;

		/// <summary>
		/// One bit per direction; a mask of these flags says which ways a queued cell may still
		/// spread.
		/// </summary>
		private const int DIR_FORWARD = 1;

		private const int DIR_BACK = 2;

		private const int DIR_LEFT = 4;

		private const int DIR_RIGHT = 8;

		private const int DIR_UP = 16;

		private const int DIR_DOWN = 32;

		/// <summary>
		/// All six flags set: the centre cell's mask.
		/// </summary>
		private const int ALL_DIRECTIONS = 63;

		private int[] m_AxisDirFlagToInt;

		private Vector3i[] m_VectFlagDir;

		private int[][] m_PropagationDirections;

		/// <summary>
		/// Per cell, the id of the last explosion that reached it.
		/// </summary>
		private int[,,] m_ExplosionGrid;

		/// <summary>
		/// Per cell, how many steps have entered it since this explosion first reached it.
		/// </summary>
		private int[,,] m_ExplosionVisitsGrid;

		/// <summary>
		/// Lists being filled this iteration; swapped with m_VisitingCells at the start of each
		/// iteration.
		/// </summary>
		private Vector3i[][] m_ToVisitCells;

		private Vector3i[][] m_VisitingCells;

		private int[] m_AllInitializedVisitedArraysIndex;

		/// <summary>
		/// Masks of the 6 axis, 12 face and 8 octant lists that ProcessExplosion walks.
		/// </summary>
		private int[] m_AllAxisVisitedArraysIndex;

		private int[] m_AllFacesVisitedArraysIndex;

		private int[] m_AllOctantsVisitedArraysIndex;

		private ProjectedBlock[] m_AllBlocksAtPosition;

		private CustomExplosion.BlockDist[] m_BlockIndexDistance;

		private int m_NbBlocksAtPosition;

		private CustomExplosion.BlockToDamage[] m_BlocksToDamageInThisIteration;

		private int m_NbBlocksToDamageInThisIteration;

		private int m_NbBlocksDamagedInThisIteration;

		private int m_NbBlocksNotDamagedInThisIteration;

		private int m_NbBlocksDestroyedInThisIteration;

		private int m_TotalNbBlocksDamaged;

		private int m_TotalNbBlocksNotDamaged;

		private int m_TotalNbBlocksDestroyed;

		private float m_TotalHealthDestroyed;

		private float m_TotalHealthDamaged;

		private int m_NbFrames;

		private readonly int m_Id;

		public static int m_TempDamageParam_BlockSize;

		/// <summary>
		/// Sort key pairing a block's distance along the travel direction with its index in
		/// m_AllBlocksAtPosition; ordering uses Distance only.
		/// </summary>
		public struct BlockDist : IComparable<CustomExplosion.BlockDist>
		{
			public float Distance;

			public int Index;

			public int CompareTo(CustomExplosion.BlockDist other)
			{
				return this.Distance.CompareTo(other.Distance);
			}
		}

		/// <summary>
		/// Orders blocks by armour class times current health, lowest first; x and y must hold
		/// non-null blocks.
		/// </summary>
		public class BlockToDamageComparer : IComparer<CustomExplosion.BlockToDamage>
		{
			public int Compare(CustomExplosion.BlockToDamage x, CustomExplosion.BlockToDamage y)
			{
				return (x.Block.item.ArmourClass * x.Block.GetCurrentHealth()).CompareTo(y.Block.item.ArmourClass * y.Block.GetCurrentHealth());
			}
		}

		/// <summary>
		/// One block to hit in DamageBlocks, with what is needed to continue the wave through its
		/// cell if it falls.
		/// </summary>
		public struct BlockToDamage
		{
			public Block Block;

			/// <summary>
			/// The single-axis step that entered the cell, used to pick the armour class facing the
			/// blast.
			/// </summary>
			public Vector3i ExplosionDirection;

			/// <summary>
			/// Mask the cell gets if queued, already stripped of the direction opposite the step.
			/// </summary>
			public int PropagationDirection;

			/// <summary>
			/// Grid coordinates, not construct array coordinates.
			/// </summary>
			public Vector3i CellPosition;
		}
	}
}
