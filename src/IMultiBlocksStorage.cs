/*
 * Stores blocks by integer grid coordinates. Callers clear it to a given volume, add blocks, read
 * the blocks at a cell into a ref array, and make sure single positions or sets of corners fit in
 * the array.
 */
using SeltaVel.Core.Types;
using UnityEngine;

public interface IMultiBlocksStorage
{
	void Clear(int Volume);

	int GetBlocks(int x, int y, int z, ref ProjectedBlock[] Blocks);

	void AddBlock(int x, int y, int z, Block TheBlockToAdd, Vector3 MainContructCoordinates);

	void EnsureThatBlockCanBeRecordedInArray(Vector3i LocalPosition);

	void EnsureThatAllBlocksCanBeRecordedInArray(Vector3i[] AllCorners);
}
