using SeltaVel.Core.Types;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sparse x→y→z map of block lists with no bounds or per-cell limit. Inner dictionaries and lists
/// are pooled to avoid allocation on each rebuild.
/// </summary>
public class MultiBlocksThreeDDictionary : IMultiBlocksStorage
{
  private Dictionary<int, Dictionary<int, Dictionary<int, List<ProjectedBlock>>>> m_MainDictionary = new Dictionary<int, Dictionary<int, Dictionary<int, List<ProjectedBlock>>>>();
  private ObjectsPool<List<ProjectedBlock>> _projectedBlocksLists = new ObjectsPool<List<ProjectedBlock>>(100);
  private ObjectsPool<Dictionary<int, Dictionary<int, List<ProjectedBlock>>>> _Level2Dictionaries = new ObjectsPool<Dictionary<int, Dictionary<int, List<ProjectedBlock>>>>(10);
  private ObjectsPool<Dictionary<int, List<ProjectedBlock>>> _Level3Dictionaries = new ObjectsPool<Dictionary<int, List<ProjectedBlock>>>(10);

  public MultiBlocksThreeDDictionary() => this.Clear(0);

  /// <summary>
  /// Every list and inner dictionary is emptied before going back to its pool, so reused containers
  /// start empty.
  /// </summary>
  public void Clear(int Volume)
  {
    foreach (KeyValuePair<int, Dictionary<int, Dictionary<int, List<ProjectedBlock>>>> keyValuePair in this.m_MainDictionary)
    {
      foreach (KeyValuePair<int, Dictionary<int, List<ProjectedBlock>>> dictionary in keyValuePair.Value)
      {
        foreach (KeyValuePair<int, List<ProjectedBlock>> keyValuePair2 in dictionary.Value)
        {
          keyValuePair2.Value.Clear();
          this._projectedBlocksLists.Store(keyValuePair2.Value);
        }
        dictionary.Value.Clear();
        this._Level3Dictionaries.Store(dictionary.Value);
      }
      keyValuePair.Value.Clear();
      this._Level2Dictionaries.Store(keyValuePair.Value);
    }
    this.m_MainDictionary.Clear();
  }

  public int GetBlocks(int x, int y, int z, ref ProjectedBlock[] Blocks)
  {
    Dictionary<int, Dictionary<int, List<ProjectedBlock>>> dictionary1;
    if (!this.m_MainDictionary.TryGetValue(x, out dictionary1) || dictionary1 == null)
      return 0;
    Dictionary<int, List<ProjectedBlock>> dictionary2;
    if (!dictionary1.TryGetValue(y, out dictionary2) || dictionary2 == null)
      return 0;
    List<ProjectedBlock> projectedBlockList;
    if (!dictionary2.TryGetValue(z, out projectedBlockList) || projectedBlockList == null)
      return 0;
    // If the caller's buffer is null or too small, it is replaced with one 4 larger than needed,
    // which is why Blocks is passed by ref.
    int index = projectedBlockList.Count;
    if (Blocks == null || index > Blocks.Length)
      Blocks = new ProjectedBlock[index + 4];
    for (int index1 = 0; index1 < index; ++index1)
      Blocks[index1] = projectedBlockList[index1];
    return index;
  }

  public void AddBlock(
    int x,
    int y,
    int z,
    Block TheBlockToAdd,
    Vector3 MainContructCoordinates)
  {
    Dictionary<int, Dictionary<int, List<ProjectedBlock>>> dictionary1;
    if (!this.m_MainDictionary.TryGetValue(x, out dictionary1))
    {
      dictionary1 = this._Level2Dictionaries.Get();
      this.m_MainDictionary.Add(x, dictionary1);
    }
    Dictionary<int, List<ProjectedBlock>> dictionary2;
    if (!dictionary1.TryGetValue(y, out dictionary2))
    {
      dictionary2 = this._Level3Dictionaries.Get();
      dictionary1.Add(y, dictionary2);
    }
    List<ProjectedBlock> projectedBlockList;
    if (!dictionary2.TryGetValue(z, out projectedBlockList))
    {
      projectedBlockList = this._projectedBlocksLists.Get();
      dictionary2.Add(z, projectedBlockList);
    }
    ProjectedBlock projectedBlock;
    projectedBlock.theBlock = TheBlockToAdd;
    projectedBlock.mainConstructCoordinates = MainContructCoordinates;
    projectedBlockList.Add(projectedBlock);
  }

  /// <summary>
  /// Has no bounds to grow, so this does nothing.
  /// </summary>
  public void EnsureThatBlockCanBeRecordedInArray(Vector3i LocalPosition)
  {
  }

  public void EnsureThatAllBlocksCanBeRecordedInArray(Vector3i[] AllCorners)
  {
  }
}
