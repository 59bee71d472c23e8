/*
 * Switches between the grid and the nested-dictionary storage according to the volume given to
 * Clear, and forwards every other call to whichever one is active. Above MAX_ARRAY_VOLUME it moves
 * to the dictionary, and below it moves back to the grid. A volume equal to the limit keeps the
 * current storage.
 */
using SeltaVel.Core.Types;
using UnityEngine;

public class MultiBlocksMixed : IMultiBlocksStorage
{
  private IMultiBlocksStorage m_RealStorage = (IMultiBlocksStorage) new MultiBlocksArray();
  private IMultiBlocksStorage m_AlternateStorage = (IMultiBlocksStorage) null;
  private bool m_IsArray = true;

  public MultiBlocksMixed() => this.Clear(0);

  public void Clear(int Volume)
  {
    if (this.m_IsArray)
    {
      if (Volume > MultiBlocksArray.MAX_ARRAY_VOLUME)
      {
        // The inactive storage is created on first need and kept after the swap, so switching back
        // reuses it instead of allocating again.
        if (this.m_AlternateStorage == null)
          this.m_AlternateStorage = (IMultiBlocksStorage) new MultiBlocksThreeDDictionary();
        IMultiBlocksStorage multiBlocksStorage = this.m_RealStorage;
        this.m_RealStorage = this.m_AlternateStorage;
        this.m_AlternateStorage = multiBlocksStorage;
        this.m_IsArray = false;
      }
    }
    else if (Volume < MultiBlocksArray.MAX_ARRAY_VOLUME)
    {
      if (this.m_AlternateStorage == null)
        this.m_AlternateStorage = (IMultiBlocksStorage) new MultiBlocksArray();
      IMultiBlocksStorage multiBlocksStorage = this.m_RealStorage;
      this.m_RealStorage = this.m_AlternateStorage;
      this.m_AlternateStorage = multiBlocksStorage;
      this.m_IsArray = true;
    }
    // Clearing after the swap means the storage that has just become active starts empty.
    this.m_RealStorage.Clear(Volume);
  }

  public int GetBlocks(int x, int y, int z, ref ProjectedBlock[] Blocks) => this.m_RealStorage.GetBlocks(x, y, z, ref Blocks);

  public void AddBlock(
    int x,
    int y,
    int z,
    Block TheBlockToAdd,
    Vector3 MainContructCoordinates)
  {
    this.m_RealStorage.AddBlock(x, y, z, TheBlockToAdd, MainContructCoordinates);
  }

  public void EnsureThatBlockCanBeRecordedInArray(Vector3i LocalPosition) => this.m_RealStorage.EnsureThatBlockCanBeRecordedInArray(LocalPosition);

  public void EnsureThatAllBlocksCanBeRecordedInArray(Vector3i[] AllCorners) => this.m_RealStorage.EnsureThatAllBlocksCanBeRecordedInArray(AllCorners);
}
