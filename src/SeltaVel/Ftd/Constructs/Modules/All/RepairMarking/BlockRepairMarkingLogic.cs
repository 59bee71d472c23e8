/*
 * Decides whether a dead block sits where repair can reach it, meaning it touches at least one
 * alive block. A subconstruct's active block is tested against its parent construct's grid, after
 * its position is mapped through the subconstruct's spawned transform. Any other block is tested
 * in its own construct or subconstruct. Single-cell blocks check their six face neighbours, and
 * larger blocks hand the test to the storage's AnyNeighbourAlive.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.RepairMarking
{
	public static class BlockRepairMarkingLogic
	{
		public static bool IsRepairableBasedOnPosition(Block B)
		{
			// Only blocks of the subconstructable active block type with IsOnSubConstructable set
			// take the parent-grid path.
			if (B.item.ItemType == enumItemType.subconstructableActiveBlock && B.IsOnSubConstructable)
			{
				return BlockRepairMarkingLogic.ActiveBlockRepairLogic(B);
			}
			return BlockRepairMarkingLogic.BlockAllPointCheck(B);
		}

		private static bool BlockAllPointCheck(Block B)
		{
			BlockStorageDictionary3D<Block> elementStorage = B.GetConstructableOrSubConstructable().AllBasicsRestricted.ElementStorage;
			Vector3i localPosition = B.LocalPosition;
			if (B.item.SizeInfo.ArrayPositionsUsed == 1)
			{
				// Example: a block at (3,0,2) passes if any of (4,0,2), (2,0,2), (3,1,2),
				// (3,-1,2), (3,0,3) or (3,0,1) is alive; diagonal neighbours do not count.
				if (elementStorage.IsAlive(localPosition.x + 1, localPosition.y, localPosition.z) || elementStorage.IsAlive(localPosition.x - 1, localPosition.y, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y + 1, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y - 1, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y, localPosition.z + 1) || elementStorage.IsAlive(localPosition.x, localPosition.y, localPosition.z - 1))
				{
					return true;
				}
				return false;
			}
			else
			{
				// Multi-cell blocks pass the whole block to the storage for the neighbour test.
				if (elementStorage.AnyNeighbourAlive(B, true))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Tests the active block against the grid of the construct that its subconstruct hangs
		/// from.
		/// </summary>
		private static bool ActiveBlockRepairLogic(Block B)
		{
			ISubConstructBlock subConstruct = B.SubConstruct;
			BlockStorageDictionary3D<Block> elementStorage = subConstruct.Parent.AllBasicsRestricted.ElementStorage;
			Vector3i localPosition = B.LocalPosition;
			Quaternion spawnedLocalRotation = subConstruct.SpawnedLocalRotation;
			// LocalPosition is rewritten with the spawned local position and rotation, so the
			// neighbour lookups below address the parent's grid.
			localPosition = Transforms.LocalToGlobal(localPosition, subConstruct.SpawnedLocalPosition, spawnedLocalRotation);
			if (B.item.SizeInfo.ArrayPositionsUsed == 1)
			{
				if (elementStorage.IsAlive(localPosition.x + 1, localPosition.y, localPosition.z) || elementStorage.IsAlive(localPosition.x - 1, localPosition.y, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y + 1, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y - 1, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y, localPosition.z + 1) || elementStorage.IsAlive(localPosition.x, localPosition.y, localPosition.z - 1))
				{
					return true;
				}
				return false;
			}
			else
			{
				// The orientation passed is the spawned rotation composed with the block's own
				// rotation, giving its facing in the parent's frame.
				if (elementStorage.AnyNeighbourAlive(localPosition, spawnedLocalRotation * B.LocalRotation, B.item, true))
				{
					return true;
				}
				return false;
			}
		}

		private static bool BlockSixPointCheck(Block B)
		{
			BlockStorageDictionary3D<Block> elementStorage = B.GetConstructableOrSubConstructable().AllBasicsRestricted.ElementStorage;
			Vector3i localPosition = B.LocalPosition;
			if (B.item.SizeInfo.ArrayPositionsUsed == 1)
			{
				if (elementStorage.IsAlive(localPosition.x + 1, localPosition.y, localPosition.z) || elementStorage.IsAlive(localPosition.x - 1, localPosition.y, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y + 1, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y - 1, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y, localPosition.z + 1) || elementStorage.IsAlive(localPosition.x, localPosition.y, localPosition.z - 1))
				{
					return true;
				}
				return false;
			}
			else
			{
				Vector3i sizePos = B.item.SizeInfo.SizePos + 1;
				Vector3i sizeNeg = B.item.SizeInfo.SizeNeg + 1;
				Vector3i vector3i = B.LocalRotation * sizePos;
				Vector3i vector3i2 = B.LocalRotation * sizeNeg;
				if (elementStorage.IsAlive(localPosition.x + vector3i.x, localPosition.y, localPosition.z) || elementStorage.IsAlive(localPosition.x - vector3i2.x, localPosition.y, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y + vector3i.y, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y - vector3i2.y, localPosition.z) || elementStorage.IsAlive(localPosition.x, localPosition.y, localPosition.z + vector3i.z) || elementStorage.IsAlive(localPosition.x, localPosition.y, localPosition.z - vector3i2.z))
				{
					return true;
				}
				return false;
			}
		}
	}
}
