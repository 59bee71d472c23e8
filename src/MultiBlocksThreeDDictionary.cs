/*
 * Sparse storage for projected blocks, keyed by x, then y, then z, with a list per cell and no
 * limit on entries or bounds. Inner dictionaries and lists come from pools in AddBlock and go back
 * to them in Clear, so repeated fills reuse the same containers. The Ensure methods do nothing,
 * since any coordinate can be added.
 */
using SeltaVel.Core.Types;
using System.Collections.Generic;
using UnityEngine;

public class MultiBlocksThreeDDictionary : IMultiBlocksStorage
{
  private Dictionary<int, Dictionary<int, Dictionary<int, List<ProjectedBlock>>>> m_MainDictionary = new Dictionary<int, Dictionary<int, Dictionary<int, List<ProjectedBlock>>>>();
  private ObjectsPool<List<ProjectedBlock>> _projectedBlocksLists = new ObjectsPool<List<ProjectedBlock>>(100);
  private ObjectsPool<Dictionary<int, Dictionary<int, List<ProjectedBlock>>>> _Level2Dictionaries = new ObjectsPool<Dictionary<int, Dictionary<int, List<ProjectedBlock>>>>(10);
  private ObjectsPool<Dictionary<int, List<ProjectedBlock>>> _Level3Dictionaries = new ObjectsPool<Dictionary<int, List<ProjectedBlock>>>(10);

  public MultiBlocksThreeDDictionary() => this.Clear(0);

  public void Clear(int Volume)
  {
    // Each container is emptied before it is stored, so one taken from a pool starts empty. Volume
    // is not used.
    foreach (KeyValuePair<int, Dictionary<int, Dictionary<int, List<ProjectedBlock>>>> xEntry in this.m_MainDictionary)
    {
      foreach (KeyValuePair<int, Dictionary<int, List<ProjectedBlock>>> yEntry in xEntry.Value)
      {
        foreach (KeyValuePair<int, List<ProjectedBlock>> zEntry in yEntry.Value)
        {
          zEntry.Value.Clear();
          this._projectedBlocksLists.Store(zEntry.Value);
        }
        yEntry.Value.Clear();
        this._Level3Dictionaries.Store(yEntry.Value);
      }
      xEntry.Value.Clear();
      this._Level2Dictionaries.Store(xEntry.Value);
    }
    // The outer dictionary is emptied only after all its children are returned, because the loops
    // above read from it.
    this.m_MainDictionary.Clear();
  }

  public int GetBlocks(int x, int y, int z, ref ProjectedBlock[] Blocks)
  {
    Dictionary<int, Dictionary<int, List<ProjectedBlock>>> yDictionary;
    if (!this.m_MainDictionary.TryGetValue(x, out yDictionary) || yDictionary == null)
      return 0;
    Dictionary<int, List<ProjectedBlock>> zDictionary;
    if (!yDictionary.TryGetValue(y, out zDictionary) || zDictionary == null)
      return 0;
    List<ProjectedBlock> projectedBlockList;
    if (!zDictionary.TryGetValue(z, out projectedBlockList) || projectedBlockList == null)
      return 0;
    int blockCount = projectedBlockList.Count;
    // Unlike the grid, a null or short buffer is replaced through ref with one four entries longer
    // than the count. A cell of 7 entries therefore gives a buffer of 11.
    if (Blocks == null || blockCount > Blocks.Length)
      Blocks = new ProjectedBlock[blockCount + 4];
    for (int i = 0; i < blockCount; ++i)
      Blocks[i] = projectedBlockList[i];
    return blockCount;
  }

  public void AddBlock(
    int x,
    int y,
    int z,
    Block TheBlockToAdd,
    Vector3 MainContructCoordinates)
  {
    Dictionary<int, Dictionary<int, List<ProjectedBlock>>> yDictionary;
    // Missing levels are filled in from the pools on the way down, so a new coordinate takes at
    // most one dictionary or list from each pool.
    if (!this.m_MainDictionary.TryGetValue(x, out yDictionary))
    {
      yDictionary = this._Level2Dictionaries.Get();
      this.m_MainDictionary.Add(x, yDictionary);
    }
    Dictionary<int, List<ProjectedBlock>> zDictionary;
    if (!yDictionary.TryGetValue(y, out zDictionary))
    {
      zDictionary = this._Level3Dictionaries.Get();
      yDictionary.Add(y, zDictionary);
    }
    List<ProjectedBlock> projectedBlockList;
    if (!zDictionary.TryGetValue(z, out projectedBlockList))
    {
      projectedBlockList = this._projectedBlocksLists.Get();
      zDictionary.Add(z, projectedBlockList);
    }
    ProjectedBlock projectedBlock;
    projectedBlock.theBlock = TheBlockToAdd;
    projectedBlock.mainConstructCoordinates = MainContructCoordinates;
    projectedBlockList.Add(projectedBlock);
  }

  public void EnsureThatBlockCanBeRecordedInArray(Vector3i LocalPosition)
  {
  }

  public void EnsureThatAllBlocksCanBeRecordedInArray(Vector3i[] AllCorners)
  {
  }
}
