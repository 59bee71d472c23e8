/*
 * Dense grid storage for projected blocks. Each cell in the inclusive min..max box holds up to
 * MAX_NB_BLOCKS_PER_CELL entries in one flat array, with a byte count per cell. Bounds only grow,
 * through the Ensure methods. Each growth reallocates both arrays and drops whatever was recorded,
 * so all Ensure calls must come before AddBlock. Cells within MARGIN of an edge read as empty.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using System;
using UnityEngine;

public class MultiBlocksArray : IMultiBlocksStorage
{
  private byte[] m_NbBlocks = null;
  private ProjectedBlock[] m_Blocks = null;
  private int m_MinX;
  private int m_MaxX;
  private int m_MinY;
  private int m_MaxY;
  private int m_MinZ;
  private int m_MaxZ;
  public const int MAX_NB_BLOCKS_PER_CELL = 20;
  public const int MAX_ARRAY_VOLUME = 10000;
  private const int MARGIN = 16;
  private int ArraySize = 0;
  private int SizeY = 0;
  private int SizeZ = 0;

  public MultiBlocksArray() => this.Destroy();

  private void Destroy()
  {
    this.m_MinX = 0;
    // A max one below the min gives a size of zero on each axis, so the arrays start empty.
    this.m_MaxX = -1;
    this.m_MinY = 0;
    this.m_MaxY = -1;
    this.m_MinZ = 0;
    this.m_MaxZ = -1;
    this.RegenerateArray();
  }

  private void RegenerateArray()
  {
    this.SizeY = this.m_MaxY - this.m_MinY + 1;
    this.SizeZ = this.m_MaxZ - this.m_MinZ + 1;
    // Cells are laid out x-major. With bounds 0..2, 0..3 and 0..4, the sizes are 3, 4 and 5, and
    // ArraySize is 60.
    this.ArraySize = (this.m_MaxX - this.m_MinX + 1) * this.SizeY * this.SizeZ;
    this.m_NbBlocks = new byte[this.ArraySize];
    this.m_Blocks = new ProjectedBlock[this.ArraySize * MultiBlocksArray.MAX_NB_BLOCKS_PER_CELL];
  }

  public void Clear(int Volume)
  {
    if (this.m_NbBlocks == null)
      return;
    // Volume is not used here. Counts and entries are zeroed, but the bounds are kept.
    Array.Clear((Array) this.m_NbBlocks, 0, this.ArraySize);
    Array.Clear((Array) this.m_Blocks, 0, MultiBlocksArray.MAX_NB_BLOCKS_PER_CELL * this.ArraySize);
  }

  private bool IsInBoundsWithMargin(int x, int y, int z)
  {
    return x >= this.m_MinX + MultiBlocksArray.MARGIN && x <= this.m_MaxX - MultiBlocksArray.MARGIN && y >= this.m_MinY + MultiBlocksArray.MARGIN && y <= this.m_MaxY - MultiBlocksArray.MARGIN && z >= this.m_MinZ + MultiBlocksArray.MARGIN && z <= this.m_MaxZ - MultiBlocksArray.MARGIN;
  }

  public int GetBlocks(int x, int y, int z, ref ProjectedBlock[] Blocks)
  {
    if (!this.IsInBoundsWithMargin(x, y, z))
      return 0;
    // Same layout as RegenerateArray. For bounds starting at 0 with SizeY 4 and SizeZ 5, cell
    // (1,2,3) is 1*20+2*5+3 = 33, and its entries sit at 660..679.
    int cellIndex = (x - this.m_MinX) * this.SizeY * this.SizeZ + (y - this.m_MinY) * this.SizeZ + (z - this.m_MinZ);
    int nbBlocks = (int) this.m_NbBlocks[cellIndex];
    // The caller's buffer is not grown. Counts never exceed MAX_NB_BLOCKS_PER_CELL, so a buffer of
    // that length always suffices.
    if (nbBlocks > Blocks.Length)
    {
      AdvLogger.LogError("Too many blocks in the same cell");
      nbBlocks = MultiBlocksArray.MAX_NB_BLOCKS_PER_CELL;
    }
    for (int index = 0; index < nbBlocks; ++index)
      Blocks[index] = this.m_Blocks[cellIndex * MultiBlocksArray.MAX_NB_BLOCKS_PER_CELL + index];
    return nbBlocks;
  }

  /// <summary>
  /// Both sides of an axis can grow in a single call, as needed by the first position in an empty grid.
  /// </summary>
  public void EnsureThatBlockCanBeRecordedInArray(Vector3i LocalPosition)
  {
    bool boundsGrew = false;
    // On an empty grid, a position of x = 5 sets MinX to -11 and MaxX to 21, 33 cells wide. The
    // same on y and z gives 35937 cells.
    if (LocalPosition.x < this.m_MinX + MultiBlocksArray.MARGIN)
    {
      this.m_MinX = LocalPosition.x - MultiBlocksArray.MARGIN;
      boundsGrew = true;
    }
    if (LocalPosition.x > this.m_MaxX - MultiBlocksArray.MARGIN)
    {
      this.m_MaxX = LocalPosition.x + MultiBlocksArray.MARGIN;
      boundsGrew = true;
    }
    if (LocalPosition.y < this.m_MinY + MultiBlocksArray.MARGIN)
    {
      this.m_MinY = LocalPosition.y - MultiBlocksArray.MARGIN;
      boundsGrew = true;
    }
    if (LocalPosition.y > this.m_MaxY - MultiBlocksArray.MARGIN)
    {
      this.m_MaxY = LocalPosition.y + MultiBlocksArray.MARGIN;
      boundsGrew = true;
    }
    if (LocalPosition.z < this.m_MinZ + MultiBlocksArray.MARGIN)
    {
      this.m_MinZ = LocalPosition.z - MultiBlocksArray.MARGIN;
      boundsGrew = true;
    }
    if (LocalPosition.z > this.m_MaxZ - MultiBlocksArray.MARGIN)
    {
      this.m_MaxZ = LocalPosition.z + MultiBlocksArray.MARGIN;
      boundsGrew = true;
    }
    if (!boundsGrew)
      return;
    this.RegenerateArray();
  }

  public void EnsureThatAllBlocksCanBeRecordedInArray(Vector3i[] AllCorners)
  {
    for (int index = 0; index < AllCorners.Length; ++index)
      this.EnsureThatBlockCanBeRecordedInArray(AllCorners[index]);
  }

  public void AddBlock(
    int x,
    int y,
    int z,
    Block TheBlockToAdd,
    Vector3 MainContructCoordinates)
  {
    // There is no bounds check here. The position must already have gone through an Ensure method,
    // or the index can fall outside the arrays.
    int cellIndex = (x - this.m_MinX) * this.SizeY * this.SizeZ + (y - this.m_MinY) * this.SizeZ + (z - this.m_MinZ);
    // A full cell drops the new block after logging rather than overwriting an entry.
    if ((int) this.m_NbBlocks[cellIndex] >= MultiBlocksArray.MAX_NB_BLOCKS_PER_CELL)
    {
      AdvLogger.LogError("Too many blocks projected in the same cell");
      return;
    }
    this.m_Blocks[cellIndex * MultiBlocksArray.MAX_NB_BLOCKS_PER_CELL + (int) this.m_NbBlocks[cellIndex]].theBlock = TheBlockToAdd;
    this.m_Blocks[cellIndex * MultiBlocksArray.MAX_NB_BLOCKS_PER_CELL + (int) this.m_NbBlocks[cellIndex]].mainConstructCoordinates = MainContructCoordinates;
    ++this.m_NbBlocks[cellIndex];
  }
}
