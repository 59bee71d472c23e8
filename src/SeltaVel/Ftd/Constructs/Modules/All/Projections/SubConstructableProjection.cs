/*
 * Projects the blocks of a subconstruct into the cell grid of the main construct it hangs from, so
 * they can be looked up by main-local position. ComputeFrameMoving composes the subconstruct's
 * transform up through every parent subconstruct. CheckIfToProject uses that transform to move the
 * eight corners of the block bounds and derive an integer bounding box. ProjectToMainArray then
 * refills the storage with every alive block, reading the cached frame and bounding box, so it
 * must follow a CheckIfToProject call in the same update. Block adds and removes only set a flag
 * that forces the next projection.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Modding;
using Steamworks;
using UnityEngine;
using Vectrosity;

namespace SeltaVel.Ftd.Constructs.Modules.All.Projections
{
	public class SubConstructableProjection : AllConstructModule, ISubConstructableProjection, ISubConstructableProjectionRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		public SubConstructableProjection(SubConstruct C) : base(C)
		{
			this.m_SubConstruct = C;
		}

		public Vector3i MinBoundingBoxInMainArray
		{
			get
			{
				return this.m_MinBoundingBoxInMainArray;
			}
		}

		public Vector3i MaxBoundingBoxInMainArray
		{
			get
			{
				return this.m_MaxBoundingBoxInMainArray;
			}
		}

		public IMultiBlocksStorage TheMultiBlocksArray
		{
			get
			{
				return this.m_MultiBlocksArray;
			}
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			base.LinkUpExternallyAfterBlocksInitialising();
			// CheckIfToProject reads m_Size, so it fails with a null reference if it is called
			// before this link-up.
			this.m_Size = this.m_SubConstruct.AllBasicsRestricted;
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			// After this cleanup the module cannot project again, because the corner arrays and
			// the size source are null.
			if (phase == CleanUpPhase.LateOnSceneChange)
			{
				this.m_SubConstruct = null;
				this.AllCorners = null;
				this.AllProjectedCorners = null;
				this.m_Size = null;
			}
		}

		public override void BlockAdded(Block B, Added addType)
		{
			base.BlockAdded(B, addType);
			// Makes CheckIfToProject return true even when the subconstruct has not moved.
			this.m_IsModified = true;
		}

		public override void BlockRemoved(Block B, Removed removeType)
		{
			base.BlockRemoved(B, removeType);
			this.m_IsModified = true;
		}

		private void ComputeFrameMoving()
		{
			// Starts from this subconstruct's transform relative to its direct parent. The loop
			// prepends each ancestor's rotation and applies the ancestor's rotation and offset to
			// the position, stopping at the first parent that is not a SubConstruct. Example: with
			// a parent rotated 90° about up and offset (10,0,0), a local position (1,0,0) becomes
			// (0,0,-1)+(10,0,0) = (10,0,-1).
			Quaternion rotationToMain = this.m_SubConstruct.SafeLocalRotation;
			this.LocalToMainLocalPosition = this.m_SubConstruct.SafeLocalPosition;
			SubConstruct subConstruct = this.m_SubConstruct.Parent as SubConstruct;
			while (subConstruct != null)
			{
				rotationToMain = subConstruct.GameObject.SafeLocalRotation * rotationToMain;
				this.LocalToMainLocalPosition = subConstruct.GameObject.SafeLocalRotation * this.LocalToMainLocalPosition + subConstruct.GameObject.SafeLocalPosition;
				subConstruct = (subConstruct.Parent as SubConstruct);
			}
			// The three axis vectors and the offset are also cached as separate floats, which
			// AddBlock uses for its per-cell transform.
			this.fDirLocal = rotationToMain * Vector3.forward;
			this.rDirLocal = rotationToMain * Vector3.right;
			this.uDirLocal = rotationToMain * Vector3.up;
			this.fDirLocalX = this.fDirLocal.x;
			this.fDirLocalY = this.fDirLocal.y;
			this.fDirLocalZ = this.fDirLocal.z;
			this.rDirLocalX = this.rDirLocal.x;
			this.rDirLocalY = this.rDirLocal.y;
			this.rDirLocalZ = this.rDirLocal.z;
			this.uDirLocalX = this.uDirLocal.x;
			this.uDirLocalY = this.uDirLocal.y;
			this.uDirLocalZ = this.uDirLocal.z;
			this.LocalToMainLocalPositionX = this.LocalToMainLocalPosition.x;
			this.LocalToMainLocalPositionY = this.LocalToMainLocalPosition.y;
			this.LocalToMainLocalPositionZ = this.LocalToMainLocalPosition.z;
		}

		/// <summary>
		/// Returns true when the projection needs refreshing: either a transformed bounds corner
		/// differs from its stored integer corner, or blocks were added or removed since the last
		/// ProjectToMainArray. It also refreshes the cached frame and the main-array bounding box,
		/// which ProjectToMainArray depends on.
		/// </summary>
		public bool CheckIfToProject()
		{
			this.ComputeFrameMoving();
			// Each bit of the corner index picks max over min: 4 for x, 2 for y and 1 for z, so
			// corner 5 is (maxx, miny, maxz).
			this.AllCorners[0].x = this.m_Size.minx_;
			this.AllCorners[0].y = this.m_Size.miny_;
			this.AllCorners[0].z = this.m_Size.minz_;
			this.AllCorners[1].x = this.m_Size.minx_;
			this.AllCorners[1].y = this.m_Size.miny_;
			this.AllCorners[1].z = this.m_Size.maxz_;
			this.AllCorners[2].x = this.m_Size.minx_;
			this.AllCorners[2].y = this.m_Size.maxy_;
			this.AllCorners[2].z = this.m_Size.minz_;
			this.AllCorners[3].x = this.m_Size.minx_;
			this.AllCorners[3].y = this.m_Size.maxy_;
			this.AllCorners[3].z = this.m_Size.maxz_;
			this.AllCorners[4].x = this.m_Size.maxx_;
			this.AllCorners[4].y = this.m_Size.miny_;
			this.AllCorners[4].z = this.m_Size.minz_;
			this.AllCorners[5].x = this.m_Size.maxx_;
			this.AllCorners[5].y = this.m_Size.miny_;
			this.AllCorners[5].z = this.m_Size.maxz_;
			this.AllCorners[6].x = this.m_Size.maxx_;
			this.AllCorners[6].y = this.m_Size.maxy_;
			this.AllCorners[6].z = this.m_Size.minz_;
			this.AllCorners[7].x = this.m_Size.maxx_;
			this.AllCorners[7].y = this.m_Size.maxy_;
			this.AllCorners[7].z = this.m_Size.maxz_;
			// The bounds are seeded at the int extremes so that the first corner sets both of
			// them.
			this.m_MinBoundingBoxInMainArray.x = int.MaxValue;
			this.m_MinBoundingBoxInMainArray.y = int.MaxValue;
			this.m_MinBoundingBoxInMainArray.z = int.MaxValue;
			this.m_MaxBoundingBoxInMainArray.x = int.MinValue;
			this.m_MaxBoundingBoxInMainArray.y = int.MinValue;
			this.m_MaxBoundingBoxInMainArray.z = int.MinValue;
			bool anyCornerMoved = false;
			for (int cornerIndex = 0; cornerIndex < this.AllCorners.Length; cornerIndex++)
			{
				Vector3 corner = this.AllCorners[cornerIndex];
				// Local x, y and z are carried along the right, up and forward axes of the frame,
				// then offset into main-local space.
				Vector3i projectedCorner = this.LocalToMainLocalPosition + corner.y * this.uDirLocal + corner.z * this.fDirLocal + corner.x * this.rDirLocal;
				if (this.AllProjectedCorners[cornerIndex] != projectedCorner)
				{
					anyCornerMoved = true;
					this.AllProjectedCorners[cornerIndex] = projectedCorner;
					// Only changed corners are passed to the storage here; ProjectToMainArray
					// ensures all eight again after clearing.
					this.m_MultiBlocksArray.EnsureThatBlockCanBeRecordedInArray(projectedCorner);
				}
				if (this.m_MinBoundingBoxInMainArray.x > projectedCorner.x)
				{
					this.m_MinBoundingBoxInMainArray.x = projectedCorner.x;
				}
				if (this.m_MinBoundingBoxInMainArray.y > projectedCorner.y)
				{
					this.m_MinBoundingBoxInMainArray.y = projectedCorner.y;
				}
				if (this.m_MinBoundingBoxInMainArray.z > projectedCorner.z)
				{
					this.m_MinBoundingBoxInMainArray.z = projectedCorner.z;
				}
				if (this.m_MaxBoundingBoxInMainArray.x < projectedCorner.x)
				{
					this.m_MaxBoundingBoxInMainArray.x = projectedCorner.x;
				}
				if (this.m_MaxBoundingBoxInMainArray.y < projectedCorner.y)
				{
					this.m_MaxBoundingBoxInMainArray.y = projectedCorner.y;
				}
				if (this.m_MaxBoundingBoxInMainArray.z < projectedCorner.z)
				{
					this.m_MaxBoundingBoxInMainArray.z = projectedCorner.z;
				}
			}
			// m_IsModified starts true, so the first call always reports a change.
			return anyCornerMoved || this.m_IsModified;
		}

		public void ProjectToMainArray()
		{
			int count = this.m_SubConstruct.AllBasicsRestricted.AliveAndDead.Count;
			// Clear receives the absolute product of the bounding box extents. For example, min
			// (0,0,0) and max (4,2,3) give 24, and a box flat on any axis gives 0.
			this.m_MultiBlocksArray.Clear(Mathf.Abs((this.MaxBoundingBoxInMainArray.x - this.MinBoundingBoxInMainArray.x) * (this.MaxBoundingBoxInMainArray.y - this.MinBoundingBoxInMainArray.y) * (this.MaxBoundingBoxInMainArray.z - this.MinBoundingBoxInMainArray.z)));
			// After clearing, every projected corner is ensured again so the whole box can be
			// recorded.
			this.m_MultiBlocksArray.EnsureThatAllBlocksCanBeRecordedInArray(this.AllProjectedCorners);
			for (int i = 0; i < count; i++)
			{
				Block block = this.m_SubConstruct.AllBasicsRestricted.AliveAndDead[i];
				// Dead blocks stay in AliveAndDead but are left out of the projection.
				if (block.IsAlive)
				{
					int cellCount = block.item.SizeInfo.ArrayPositionsUsed;
					// Single-cell blocks use LocalPosition; larger blocks add each of their
					// ArrayPositionsUsed cells from LocalPositions.
					if (1 == cellCount)
					{
						this.AddBlock(block.LocalPosition, block);
					}
					else
					{
						for (int j = 0; j < cellCount; j++)
						{
							this.AddBlock(block.LocalPositions[j], block);
						}
					}
				}
			}
			// With the flag cleared, CheckIfToProject reports false until the subconstruct moves
			// or blocks change again.
			this.m_IsModified = false;
		}

		/// <summary>
		/// Maps one subconstruct cell into main-local space with the cached frame floats and
		/// records the block in the nearest cell. When the position lies more than MARGIN from that
		/// cell's centre on an axis, the neighbouring cell on that side also gets the block, so one
		/// cell covers 1, 2, 4 or 8 main cells. Every entry carries the unrounded position ul.
		/// </summary>
		private void AddBlock(Vector3i LP, Block CurrentBlock)
		{
			float localX = (float)LP.x;
			float localY = (float)LP.y;
			float localZ = (float)LP.z;
			Vector3 ul;
			ul.x = this.LocalToMainLocalPositionX + localY * this.uDirLocalX + localZ * this.fDirLocalX + localX * this.rDirLocalX;
			ul.y = this.LocalToMainLocalPositionY + localY * this.uDirLocalY + localZ * this.fDirLocalY + localX * this.rDirLocalY;
			ul.z = this.LocalToMainLocalPositionZ + localY * this.uDirLocalZ + localZ * this.fDirLocalZ + localX * this.rDirLocalZ;
			// Example: ul.x 5.4 rounds to 5 with a remainder of 0.4, which is over MARGIN, so
			// offsetX is 1 and cells 5 and 6 both get the block. ul.x 4.8 rounds to 5 with a
			// remainder of -0.2, so offsetX stays 0.
			int cellX = Mathf.RoundToInt(ul.x);
			int cellY = Mathf.RoundToInt(ul.y);
			int cellZ = Mathf.RoundToInt(ul.z);
			int offsetX = (ul.x - (float)cellX > SubConstructableProjection.MARGIN) ? 1 : ((ul.x - (float)cellX < -SubConstructableProjection.MARGIN) ? -1 : 0);
			int offsetY = (ul.y - (float)cellY > SubConstructableProjection.MARGIN) ? 1 : ((ul.y - (float)cellY < -SubConstructableProjection.MARGIN) ? -1 : 0);
			int offsetZ = (ul.z - (float)cellZ > SubConstructableProjection.MARGIN) ? 1 : ((ul.z - (float)cellZ < -SubConstructableProjection.MARGIN) ? -1 : 0);
			this.m_MultiBlocksArray.AddBlock(cellX, cellY, cellZ, CurrentBlock, ul);
			// The branches below add every combination of the non-zero offsets; with all three
			// set, that is seven cells besides the rounded one.
			if (offsetX != 0)
			{
				this.m_MultiBlocksArray.AddBlock(cellX + offsetX, cellY, cellZ, CurrentBlock, ul);
				if (offsetY != 0)
				{
					this.m_MultiBlocksArray.AddBlock(cellX, cellY + offsetY, cellZ, CurrentBlock, ul);
					this.m_MultiBlocksArray.AddBlock(cellX + offsetX, cellY + offsetY, cellZ, CurrentBlock, ul);
					if (offsetZ != 0)
					{
						this.m_MultiBlocksArray.AddBlock(cellX, cellY, cellZ + offsetZ, CurrentBlock, ul);
						this.m_MultiBlocksArray.AddBlock(cellX, cellY + offsetY, cellZ + offsetZ, CurrentBlock, ul);
						this.m_MultiBlocksArray.AddBlock(cellX + offsetX, cellY, cellZ + offsetZ, CurrentBlock, ul);
						this.m_MultiBlocksArray.AddBlock(cellX + offsetX, cellY + offsetY, cellZ + offsetZ, CurrentBlock, ul);
						return;
					}
				}
				else if (offsetZ != 0)
				{
					this.m_MultiBlocksArray.AddBlock(cellX, cellY, cellZ + offsetZ, CurrentBlock, ul);
					this.m_MultiBlocksArray.AddBlock(cellX + offsetX, cellY, cellZ + offsetZ, CurrentBlock, ul);
					return;
				}
			}
			else if (offsetY != 0)
			{
				this.m_MultiBlocksArray.AddBlock(cellX, cellY + offsetY, cellZ, CurrentBlock, ul);
				if (offsetZ != 0)
				{
					this.m_MultiBlocksArray.AddBlock(cellX, cellY, cellZ + offsetZ, CurrentBlock, ul);
					this.m_MultiBlocksArray.AddBlock(cellX, cellY + offsetY, cellZ + offsetZ, CurrentBlock, ul);
					return;
				}
			}
			else if (offsetZ != 0)
			{
				this.m_MultiBlocksArray.AddBlock(cellX, cellY, cellZ + offsetZ, CurrentBlock, ul);
			}
		}

		/// <summary>
		/// Distance from a cell centre, in cells, beyond which a block is also written into the
		/// adjacent cell.
		/// </summary>
		private const float MARGIN = 0.3f;

		/// <summary>
		/// Integer bounds of the projected corners in main-local cells, rebuilt by each
		/// CheckIfToProject.
		/// </summary>
		private Vector3i m_MinBoundingBoxInMainArray = Vector3i.zero;

		private Vector3i m_MaxBoundingBoxInMainArray = Vector3i.zero;

		private IMultiBlocksStorage m_MultiBlocksArray = new MultiBlocksThreeDDictionary();

		/// <summary>
		/// Bounds corners in subconstruct-local coordinates, rewritten on every check.
		/// </summary>
		private Vector3[] AllCorners = new Vector3[8];

		/// <summary>
		/// The last projected corners, used to detect movement; all of them start at zero.
		/// </summary>
		private Vector3i[] AllProjectedCorners = new Vector3i[8];

		private SubConstruct m_SubConstruct = null;

		private IAllBasicsRestricted m_Size = null;

		/// <summary>
		/// Set at construction and by block adds and removes; cleared by ProjectToMainArray.
		/// </summary>
		private bool m_IsModified = true;

		private Vector3 fDirLocal;

		private Vector3 rDirLocal;

		private Vector3 uDirLocal;

		private float fDirLocalX;

		private float fDirLocalY;

		private float fDirLocalZ;

		private float rDirLocalX;

		private float rDirLocalY;

		private float rDirLocalZ;

		private float uDirLocalX;

		private float uDirLocalY;

		private float uDirLocalZ;

		/// <summary>
		/// Offset of this subconstruct's origin in main-local space. The X, Y and Z floats below
		/// mirror it, as they mirror the axis vectors, for AddBlock.
		/// </summary>
		private Vector3 LocalToMainLocalPosition;

		private float LocalToMainLocalPositionX;

		private float LocalToMainLocalPositionY;

		private float LocalToMainLocalPositionZ;
	}
}
