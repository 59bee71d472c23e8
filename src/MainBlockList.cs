/*
 * Keeps the ordered components attached to a governing block, with the array volume and material
 * cost they total. A rebuild pass calls Reset, then AddComponent for each component in order.
 * _currentIndex marks how far the pass has got: an entry already in the right slot is kept, and a
 * mismatch unlatches everything after it. UnlatchTheRest then drops entries past the current
 * index. Volume and cost start from the governing block's own item and grow with each added
 * component.
 */
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Timing;

public class MainBlockList
{
  public ChunkList<BlockComponentBase> Blocks;
  /// <summary>
  /// Count of components confirmed in the current pass; slots at or beyond it hold entries left
  /// from the previous pass.
  /// </summary>
  private int _currentIndex = 0;

  public IGoverningBlock GoverningBlock { get; set; }

  public int ArrayVolume { get; private set; }

  public int CurrentComponentCount => this._currentIndex;

    public MainBlockList(int count)
  {
    this.Blocks = new ChunkList<BlockComponentBase>(false);
  }

  public BlockComponentBase GetFirst() => this.Blocks.Count == 0 ? (BlockComponentBase) null : this.Blocks[0];

  public void Reset()
  {
    this._currentIndex = 0;
    this.ResetVolumeCost();
  }

  public float Cost { get; private set; }

  public void UnlatchAll()
  {
    this._currentIndex = 0;
    this.ResetVolumeCost();
    this.UnlatchTheRest(notThisOne: (BlockComponentBase) null);
  }

  protected void ResetVolumeCost()
  {
    if (this.GoverningBlock != null)
    {
      this.ArrayVolume = ((IBlock) this.GoverningBlock).item.SizeInfo.ArrayPositionsUsed;
      this.Cost = ((IBlock) this.GoverningBlock).item.Cost.Material;
    }
    else
    {
      this.ArrayVolume = 0;
      this.Cost = 0.0f;
    }
  }

  public void CleanUp()
  {
    this.GoverningBlock = (IGoverningBlock) null;
    this.Blocks.Clear();
    this.Blocks = (ChunkList<BlockComponentBase>) null;
  }

  public void UnlatchAll(INode nodeToUnlatchFrom)
  {
    this.ResetVolumeCost();
    this._currentIndex = 0;
    for (int index = 0; index < this.Blocks.Count; ++index)
    {
      // A null slot marks the end of the used entries, so the loop stops there.
      if (this.Blocks[index] == (Block) null)
        break;
      // Only components linked to the given node lose their main component, but every slot is
      // nulled.
      if (this.Blocks[index].node == nodeToUnlatchFrom)
        this.Blocks[index].ClearMainComponent();
      this.Blocks[index] = (BlockComponentBase) null;
    }
    this.Blocks.Clear();
  }

  public int GetTypeCount<T>()
  {
    int typeCount = 0;
    for (int index = 0; index < this.CurrentComponentCount; ++index)
    {
      if (this.Blocks[index] is T)
        ++typeCount;
    }
    return typeCount;
  }

  public void AddComponent(BlockComponentBase component)
  {
    // Example: list [A, B, C], pass adds A then D. A matches slot 0, D differs from B, so B and C
    // are unlatched and removed and D is appended, leaving [A, D].
    if (this._currentIndex >= this.Blocks.Count)
      this.Blocks.Add(component);
    else if (this.Blocks[this._currentIndex] != (Block) component)
    {
      if (this.Blocks[this._currentIndex] == (Block) null)
        this.Blocks[this._currentIndex] = component;
      else
      {
        this.UnlatchTheRest(component);
        this.Blocks.Add(component);
      }
    }
    this.ArrayVolume += component.item.SizeInfo.ArrayPositionsUsed;
    this.Cost += component.item.Cost.Material;
    ++this._currentIndex;
  }

  public void UnlatchTheRest(BlockComponentBase notThisOne = null)
  {
    if (this._currentIndex == this.Blocks.Count)
      return;
    for (int currentIndex = this._currentIndex; currentIndex < this.Blocks.Count; ++currentIndex)
    {
      if (this.Blocks[currentIndex] == (Block) null)
        break;
      // The component about to be re-added is not cleared, so its link survives the move.
      if (this.Blocks[currentIndex] != (Block) notThisOne)
        this.Blocks[currentIndex].ClearMainComponent();
      this.Blocks[currentIndex] = (BlockComponentBase) null;
    }
    this.Blocks.RemoveRange(this._currentIndex, this.Blocks.Count - this._currentIndex);
  }
}
