/*
 * Tracks six faces of a construct, holding for each line through the block grid the outermost
 * block that is watertight (or any block when _countAll is set). It keeps per-face totals of
 * surface area, above-water area, and radar and sonar cross-section for those blocks.
 * LinkUpExternallyAfterBlocksInitialising seeds the faces by scanning every line. BlockAdded lets
 * a block take any slot where it lies further out, and BlockRemoved clears the slots it held and
 * rescans those lines. Every slot change goes through DoAChange, which also adjusts the totals.
 * Perform runs as a thread-pool job and revisits one face per call, moving blocks between the
 * radar and sonar totals as they cross the water line.
 */
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Blocks.Ai.Mainframe;
using SeltaVel.Ftd.Game;
using SeltaVel.Modding;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Shell
{
	[ConstructModule(typeof(IShell), typeof (IShellRestricted))]
	public class AllConstructShell : AllConstructModule, IShell, IShellRestricted, IThreadTask
	{
		/// <summary>
		/// Maps a line's two coordinates to its outermost block. Front and Back are keyed by (x,
		/// y), Right and Left by (z, y), and Up and Down by (z, x).
		/// </summary>
		public Dictionary<ShellDirection, ShellStorage> Sides { get; private set; } = new Dictionary<ShellDirection, ShellStorage>();

		/// <summary>
		/// Holds the same entries as Sides as flat lists, so Count is the face's area and Perform
		/// can walk a face without scanning the map.
		/// </summary>
		public Dictionary<ShellDirection, List<BlockInShell>> SidesList { get; private set; } = new Dictionary<ShellDirection, List<BlockInShell>>();

		private readonly object _lock = new object();
		/// <summary>
		/// The face the next Perform call processes, cycling from 0 to 5.
		/// </summary>
		private int _nextSide = 0;

		/// <summary>
		/// These per-face totals are indexed by ShellDirection's integer value, since Perform and
		/// DoAChange both cast directions to indices 0-5.
		/// </summary>
		public float[] RadarCrossSection { get; } =  new float[6];

		public float[] SurfaceArea { get; } = new float[6];

		public float[] SonarCrossSection { get; } = new float[6];

		public float[] AboveWaterSurfaceArea { get; } = new float[6];

		public AllConstructShell(AllConstruct C) : base(C)
		{
			// Each ShellStorage is shared by the dictionary and the matching property. The Front
			// entry is exposed as Forward.
			Sides.Add(ShellDirection.Front, Forward = new ShellStorage());
			Sides.Add(ShellDirection.Back, Back = new ShellStorage());
			Sides.Add(ShellDirection.Left, Left = new ShellStorage());
			Sides.Add(ShellDirection.Right, Right = new ShellStorage());
			Sides.Add(ShellDirection.Up, Up = new ShellStorage());
			Sides.Add(ShellDirection.Down, Down = new ShellStorage());

			SidesList.Add(ShellDirection.Front, new List<BlockInShell>());
			SidesList.Add(ShellDirection.Back, new List<BlockInShell>());
			SidesList.Add(ShellDirection.Left, new List<BlockInShell>());
			SidesList.Add(ShellDirection.Right, new List<BlockInShell>());
			SidesList.Add(ShellDirection.Up, new List<BlockInShell>());
			SidesList.Add(ShellDirection.Down, new List<BlockInShell>());
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			// Registers Perform as a job in the pool's first phase, and CleanUp's Primary phase
			// removes it.
			GameEvents.Pool.Phases[0].AddJob(this);
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			// Scans each line across the inclusive min..max bounds once from each end. A line with
			// no qualifying block leaves its slot unwritten.
			for (int  y = _construct.AllBasicsRestricted.miny_; y <= _construct.AllBasicsRestricted.maxy_; y++)
				for (int  z = _construct.AllBasicsRestricted.minz_; z <= _construct.AllBasicsRestricted.maxz_; z++)
				{
					FindFirstX(ShellDirection.Right, z, y);
					FindFirstX(ShellDirection.Left, z, y);
				}

			for (int  x = _construct.AllBasicsRestricted.minx_; x <= _construct.AllBasicsRestricted.maxx_; x++)
				for (int  y = _construct.AllBasicsRestricted.miny_; y <= _construct.AllBasicsRestricted.maxy_; y++)
				{
					FindFirstZ(ShellDirection.Front, x, y);
					FindFirstZ(ShellDirection.Back, x, y);
				}

			for (int  x = _construct.AllBasicsRestricted.minx_; x <= _construct.AllBasicsRestricted.maxx_; x++)
				for (int  z = _construct.AllBasicsRestricted.minz_; z <= _construct.AllBasicsRestricted.maxz_; z++)
				{
					FindFirstY(ShellDirection.Up, z, x);
					FindFirstY(ShellDirection.Down, z, x);
				}
		}

		public ShellStorage Left { get;  }
		public ShellStorage Right { get;  }
		public ShellStorage Up { get;  }
		public ShellStorage Down { get;  }
		public ShellStorage Forward { get;  }
		public ShellStorage Back { get;  }
		/// <summary>
		/// The area is the number of lines on the face that hold a shell block, not a geometric
		/// area.
		/// </summary>
		public float FrontArea()
		{
			return SidesList[ShellDirection.Front].Count;
		}

		public float RightArea()
		{
			return SidesList[ShellDirection.Right].Count;
		}

		public float TopArea()
		{
			return SidesList[ShellDirection.Up].Count;
		}

		/// <summary>
		/// Both are false, so the pool need not complete this job within the phase or the frame.
		/// </summary>
		public bool HasToBeFinishedAtTheEndOfThePhase { get; } = false;
		public bool HasToBeFinishedAtTheEndOfTheFrame  { get; } = false;

		private bool _countAll = false;
		[ExtraThread("Now done via the thread pool- has been second thread for some time.")]
		public void Perform(ITimeStep dt)
		{
			// Each call refreshes one face, so a full pass takes six calls. After face 5 the index
			// wraps to 0.
			_UnderOverDoSide(SidesList[(ShellDirection)_nextSide], _nextSide);
			_nextSide++;

			if (_nextSide > 5)
			{
				_nextSide = 0;
			}
		}

		private void _UnderOverDoSide(List<BlockInShell> side, int directionIndex)
		{
			float hold = P.Active ? AbstractModule<DetectionProfiler>.Instance.ShellCalculationsSecondThread.Start() : 0f;
			
			// When the construct is not possibly in water, every block is treated as above water
			// and no height is computed.
			bool sunk = !_construct.IsPossiblyInWater;
			// These are the world-space y components of the local axes. Combined with the origin's
			// world height, they give any local position's world height as a linear sum.
			float yxc = _construct.SafeLocalDirectionToGlobalDirection(Vector3.right).y;
			float yyc = _construct.SafeLocalDirectionToGlobalDirection(Vector3.up).y;
			float yzc = _construct.SafeLocalDirectionToGlobalDirection(Vector3.forward).y;

			float nextYConst = _construct.SafeLocalToGlobal(new Vector3i(0,0,0)).y;
			float nextY = 0;
			bool isUnderOverWater = false;

			// C# locks are re-entrant, so the inner locks on the same object below do not block
			// this thread.
			lock (_lock)
			{
			for (int i = 0; i < side.Count; i++)
			{
				BlockInShell shellBlock = side[i];
				if (shellBlock != null)
				{
					if(!sunk)
					{
						// Example: an origin height of -2 on an upright construct (yyc 1, yxc and
						// yzc 0) with local y 3 gives nextY 1, which counts as above water.
						nextY = nextYConst + yxc * shellBlock.LocalPosition.x + yyc * shellBlock.LocalPosition.y + yzc * shellBlock.LocalPosition.z;
						isUnderOverWater = nextY > 0;
					}
					else
					{
						isUnderOverWater = true;
					}

					// Totals change only when the stored flag disagrees with the block's current
					// side of the water line. The block's cross-section then moves between radar
					// and sonar, and the above-water area follows.
					if (shellBlock.CountedAboveTheWater && !isUnderOverWater)
					{
						lock (_lock)
						{
							RadarCrossSection[directionIndex] -= shellBlock.B.item.RadarRelativeCrossSection;
							SonarCrossSection[directionIndex] += shellBlock.B.item.RadarRelativeCrossSection;
							AboveWaterSurfaceArea[directionIndex]--;
							shellBlock.CountedAboveTheWater = false;
						}
					}
					else if (!shellBlock.CountedAboveTheWater && isUnderOverWater)
					{
						lock (_lock)
						{
							RadarCrossSection[directionIndex] += shellBlock.B.item.RadarRelativeCrossSection;
							SonarCrossSection[directionIndex] -= shellBlock.B.item.RadarRelativeCrossSection;
							AboveWaterSurfaceArea[directionIndex]++;
							shellBlock.CountedAboveTheWater = true;
						}
					}
				}
			}
			}
			if (P.Active) AbstractModule<DetectionProfiler>.Instance.ShellCalculationsSecondThread.Finish(hold);
		}

		public override void BlockAdded(Block B, Added addType)
		{
			if (_countAll || B.IsWaterTight())
			{
				if (P.Active) AbstractModule<DetectionProfiler>.Instance.ShellCalculations.Start();
			
				// number starts at 1 and is passed by ref, so GetPosition sets how many positions
				// the block reports and the loop visits each of them.
				int number = 1;
				for (int i = 0; i < number; i++)
				{
					Vector3i blockPresentationLocalPosition = B.GetPosition(i, ref number);
					DoBlock(B, blockPresentationLocalPosition);
				}
				if (P.Active) AbstractModule<DetectionProfiler>.Instance.ShellCalculations.Finish(-1f);
			}
		}

		public override void BlockRemoved(Block B, Removed removeType)
		{
			// Mirrors BlockAdded's filter, but tests WasWaterTight instead of IsWaterTight.
			if (_countAll || B.WasWaterTight())
			{
				if (P.Active) AbstractModule<DetectionProfiler>.Instance.ShellCalculations.Start();
			
				int number = 1;
				for (int i = 0; i < number; i++)
				{
					Vector3i blockPresentationLocalPosition = B.GetPosition(i, ref number);
					ElementLost(B, blockPresentationLocalPosition);
				}
				if (P.Active) AbstractModule<DetectionProfiler>.Instance.ShellCalculations.Finish(-1f);
			}
		}

		private void ElementLost(Block B, Vector3i LP)
		{
			// A face's slot is cleared only if its entry belongs to B. The line is then rescanned
			// from outside in so the next qualifying block takes the slot, and if none is found
			// the slot stays null.
			if (Sides[ShellDirection.Front].Is(LP.x, LP.y, (BlockInShell t) => t != null && t.B == B))
			{
				DoAChange(ShellDirection.Front, null, LP, LP.x, LP.y);
				FindFirstZ(ShellDirection.Front, LP.x, LP.y);
			}

			if (Sides[ShellDirection.Back].Is(LP.x, LP.y, (BlockInShell t) => t != null && t.B == B))
			{
				DoAChange(ShellDirection.Back, null, LP, LP.x, LP.y);
				FindFirstZ(ShellDirection.Back, LP.x, LP.y);
			}

			if (Sides[ShellDirection.Up].Is(LP.z, LP.x, (BlockInShell t) => t != null && t.B == B))
			{
				DoAChange(ShellDirection.Up, null, LP, LP.z, LP.x);
				FindFirstY(ShellDirection.Up, LP.z, LP.x);
			}

			if (Sides[ShellDirection.Down].Is(LP.z, LP.x, (BlockInShell t) => t != null && t.B == B))
			{
				DoAChange(ShellDirection.Down, null, LP, LP.z, LP.x);
				FindFirstY(ShellDirection.Down, LP.z, LP.x);
			}

			if (Sides[ShellDirection.Right].Is(LP.z, LP.y, (BlockInShell t) => t != null && t.B == B))
			{
				DoAChange(ShellDirection.Right, null, LP, LP.z, LP.y);
				FindFirstX(ShellDirection.Right, LP.z, LP.y);
			}

			if (Sides[ShellDirection.Left].Is(LP.z, LP.y, (BlockInShell t) => t != null && t.B == B))
			{
				DoAChange(ShellDirection.Left, null, LP, LP.z, LP.y);
				FindFirstX(ShellDirection.Left, LP.z, LP.y);
			}
		}

		private void FindFirstZ(ShellDirection eDir, int x, int y)
		{
			if (eDir == ShellDirection.Front)
			{
				// Front takes the highest z and Back the lowest. The first alive qualifying block
				// from that end fills the slot and stops the scan.
				for (int  z = _construct.AllBasicsRestricted.maxz_; z >= _construct.AllBasicsRestricted.minz_; z--)
				{
					Block next = _construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(x, y, z);

					if (next != null && (_countAll || next.IsWaterTight()))
					{
						DoAChange(eDir, next, new Vector3i(x, y, z), x, y);
						return;
					}
				}
			}
			else if (eDir == ShellDirection.Back)
			{
				for (int  z = _construct.AllBasicsRestricted.minz_; z <= _construct.AllBasicsRestricted.maxz_; z++)
				{
					Block next = _construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(x, y, z);

					if (next != null && (_countAll || next.IsWaterTight()))
					{
						DoAChange(eDir, next, new Vector3i(x, y, z), x, y);
						return;
					}
				}
			}
		}

		private void FindFirstY(ShellDirection eDir, int z, int x)
		{
			if (eDir == ShellDirection.Up)
			{
				// Up is the highest y and Down the lowest. The key order (z, x) matches the Up and
				// Down maps.
				for (int  y = _construct.AllBasicsRestricted.maxy_; y >= _construct.AllBasicsRestricted.miny_; y--)
				{
					Block next = _construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(x, y, z);

					if (next != null && (_countAll || next.IsWaterTight()))
					{
						DoAChange(eDir, next, new Vector3i(x, y, z), z, x);
						return;
					}
				}
			}
			else if (eDir == ShellDirection.Down)
			{
				for (int  y = _construct.AllBasicsRestricted.miny_; y <= _construct.AllBasicsRestricted.maxy_; y++)
				{
					Block next = _construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(x, y, z);

					if (next != null && (_countAll || next.IsWaterTight()))
					{
						DoAChange(eDir, next, new Vector3i(x, y, z), z, x);
						return;
					}
				}
			}
		}

		private void FindFirstX(ShellDirection eDir, int z, int y)
		{
			if (eDir == ShellDirection.Right)
			{
				// Right is the highest x and Left the lowest.
				for (int  x = _construct.AllBasicsRestricted.maxx_; x >= _construct.AllBasicsRestricted.minx_; x--)
				{
					Block next = _construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(x, y, z);
					if (next != null && (_countAll || next.IsWaterTight()))
					{
						DoAChange(eDir, next, new Vector3i(x, y, z), z, y);
						return;
					}
				}
			}
			else if (eDir == ShellDirection.Left)
			{
				for (int  x = _construct.AllBasicsRestricted.minx_; x <= _construct.AllBasicsRestricted.maxx_; x++)
				{
					Block next = _construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(x, y, z);
					if (next != null && (_countAll || next.IsWaterTight()))
					{
						DoAChange(eDir, next, new Vector3i(x, y, z), z, y);
						return;
					}
				}
			}
		}

		private void DoBlock(Block B, Vector3i AP)
		{
			// A position takes a slot only if the slot is empty or the position lies strictly
			// further out on that face. Example: a Front slot at (2, 0) holding z 5 is taken by a
			// block at z 7, but a block at z 5 leaves it unchanged.
			if (Sides[ShellDirection.Front].Is(AP.x, AP.y, (BlockInShell t) => t == null || AP.z > t.LocalPosition.z))
			{
				DoAChange(ShellDirection.Front, B, AP, AP.x, AP.y);
			}

			if (Sides[ShellDirection.Back].Is(AP.x, AP.y, (BlockInShell t) => t == null || AP.z < t.LocalPosition.z))
			{
				DoAChange(ShellDirection.Back, B, AP, AP.x, AP.y);
			}

			if (Sides[ShellDirection.Right].Is(AP.z, AP.y, (BlockInShell t) => t == null || AP.x > t.LocalPosition.x))
			{
				DoAChange(ShellDirection.Right, B, AP, AP.z, AP.y);
			}

			if (Sides[ShellDirection.Left].Is(AP.z, AP.y, (BlockInShell t) => t == null || AP.x < t.LocalPosition.x))
			{
				DoAChange(ShellDirection.Left, B, AP, AP.z, AP.y);
			}

			if (Sides[ShellDirection.Up].Is(AP.z, AP.x, (BlockInShell t) => t == null || AP.y > t.LocalPosition.y))
			{
				DoAChange(ShellDirection.Up, B, AP, AP.z, AP.x);
			}

			if (Sides[ShellDirection.Down].Is(AP.z, AP.x, (BlockInShell t) => t == null || AP.y < t.LocalPosition.y))
			{
				DoAChange(ShellDirection.Down, B, AP, AP.z, AP.x);
			}
		}

		private void DoAChange(ShellDirection eDir, Block B, Vector3i AP, int one, int two)
		{
			lock (_lock)
			{
				// The outgoing entry is removed first. Its face bit is cleared and its
				// cross-section is subtracted from the radar or sonar total chosen by its
				// CountedAboveTheWater flag, which Perform keeps in step with the totals.
				BlockInShell prev = Sides[eDir].Read(one, two);

				if (prev != null)
				{
					Block pBlock = prev.B;
					pBlock.ShellFlag &= ~eDir.DirectionToFlag();

					if (prev.CountedAboveTheWater)
					{
						RadarCrossSection[(int)eDir] -= prev.B.item.RadarRelativeCrossSection;
						AboveWaterSurfaceArea[(int)eDir]--;
					}
					else
					{
						SonarCrossSection[(int)eDir] -= prev.B.item.RadarRelativeCrossSection;
					}

					SurfaceArea[(int)eDir]--;
					
					// List.Remove is a linear search over the face's entries.
					SidesList[eDir].Remove(prev);
				}

				if (B != null)
				{
					// A block can sit on several faces at once, with one ShellFlag bit per
					// direction.
					B.ShellFlag |= eDir.DirectionToFlag();

					// The block counts as above water when its world height is above zero. That
					// choice is stored in CountedAboveTheWater so that later removal or Perform
					// adjusts the same total.
					bool b = _construct.AllBasicsRestricted.LocalToGlobal(AP).y > 0;

					if(b)
					{
						RadarCrossSection[(int)eDir] += B.item.RadarRelativeCrossSection;
						AboveWaterSurfaceArea[(int)eDir]++;
					}
					else
					{
						SonarCrossSection[(int)eDir] += B.item.RadarRelativeCrossSection;
					}

					SurfaceArea[(int)eDir]++;

					BlockInShell blockInShell = new BlockInShell(B, AP) { CountedAboveTheWater = b };

					Sides[eDir].Write(one, two, blockInShell);
					SidesList[eDir].Add(blockInShell);
					return;
				}

				// With no incoming block the slot is emptied. The return above skips this when a
				// block was written.
				Sides[eDir].Write(one, two, null);
			}
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			// Primary stops the pool scheduling Perform. Secondary then clears and nulls both maps
			// under the lock, after which any shell update would find them null.
			if (phase == CleanUpPhase.Primary)
			{
				GameEvents.Pool.Phases[0].RemoveJob(this);
			}
			else if (phase == CleanUpPhase.Secondary)
			{
				lock (_lock)
				{
					if (Sides != null)
					{
						Sides[ShellDirection.Front].Clear();
						Sides[ShellDirection.Back].Clear();
						Sides[ShellDirection.Left].Clear();
						Sides[ShellDirection.Right].Clear();
						Sides[ShellDirection.Up].Clear();
						Sides[ShellDirection.Down].Clear();
						Sides[ShellDirection.Front] = null;
						Sides[ShellDirection.Back] = null;
						Sides[ShellDirection.Left] = null;
						Sides[ShellDirection.Right] = null;
						Sides[ShellDirection.Up] = null;
						Sides[ShellDirection.Down] = null;
						Sides.Clear();
						Sides = null;
					}

					if (SidesList != null)
					{
						foreach (KeyValuePair<ShellDirection, List<BlockInShell>> pair in SidesList)
						{
							pair.Value.Clear();
						}

						SidesList.Clear();
						SidesList = null;
					}
				}
			}
		}
	}
}
