/*
 * Holds a construct's saved per-block data between loading and block setup, then hands it to the
 * blocks. The loader stores a double array through OnLoadOfExtraInfo and a byte array plus save
 * version through OnLoadOfBlockData. ProvideInfoToBlocks later applies the byte records, then the
 * double records, then version upgrades to the blocks. Both formats address a block by its index
 * in AliveAndDead, so that list must already be in saved order. CleanUp drops both buffers in the
 * NotifyModules phase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Types;
using SeltaVel.Modding;

[ConstructModule(typeof (IExtraInfo), typeof (IExtraInfoRestricted))]
public class ConstructExtraInfo : AllConstructModule, IExtraInfo, IExtraInfoRestricted
{
  private Version _versionSavedAt;
  /// <summary>
  /// Legacy flat record stream: a block id, a value count, then that many values, repeated to the
  /// end; null until OnLoadOfExtraInfo.
  /// </summary>
  private double[] bEI = null;
  /// <summary>
  /// Serialized per-block records read by DataArray; null or empty means the save holds none.
  /// </summary>
  private byte[] _data = null;

  public ConstructExtraInfo(AllConstruct C)
    : base(C)
  {
  }

  protected override void CleanUp(CleanUpPhase phase)
  {
    if (phase != CleanUpPhase.NotifyModules)
      return;
    this.bEI = (double[]) null;
    this._data = (byte[]) null;
  }

  public void OnLoadOfExtraInfo(double[] info) => this.bEI = info;

  public void OnLoadOfBlockData(byte[] data, Version versionSavedAt)
  {
    this._data = data;
    this._versionSavedAt = versionSavedAt;
  }

  public void ProvideInfoToBlocks()
  {
    this.DataArray();
    this.DoubleArray();
    ConstructExtraInfo.UpgradeConstruct(this._construct, this._versionSavedAt);
  }

  private void DataArray()
  {
    if (this._data == null || this._data.Length == 0)
      return;
    int length = this._data.Length;
    uint start = 0;
    // Deserialise advances start past each record it reads, which is what moves the loop toward
    // the end of the buffer.
    while ((long) start < (long) length)
    {
      SuperSaverBytesWithId saverBytesWithId = new SuperSaverBytesWithId(false);
      saverBytesWithId.Deserialise(this._data, ref start, (byte) 3);
      int id = (int) saverBytesWithId.Id;
      // Ids at or beyond the block count are logged and skipped; a null slot at a valid id is
      // skipped without logging.
      if (id < this._construct.AllBasics.AliveAndDead.Count)
      {
        if (this._construct.AllBasics.AliveAndDead[id] != null)
          this._construct.AllBasics.AliveAndDead[id].SaveLoad(saverBytesWithId, this._versionSavedAt);
      }
      else
        AdvLogger.LogError(string.Format("Cannot give extra info for block| {0} because only contains {1} blocks. Probably because some blocks were not loaded correctly (duplicate positions) so things were thrown out of order.", (object) id, (object) this._construct.AllBasics.AliveAndDead.Count), LogOptions.All);
    }
  }

  public static void UpgradeBlocks(IEnumerable<Block> Bs, Version version)
  {
    // Only saves at or before the threshold version are upgraded; newer saves return at once.
    if (version > global::SeltaVel.Core.Serialisation.Parameters.Prototypes.IdSet.ignoreFacesRestrictionLastVersion)
      return;
    foreach (Block B in Bs)
    {
      // Null entries and blocks whose item attaches on all faces are left unchanged.
      if (B != null && !B.item.AttachDirections.IsAll)
        B.IdSet.IgnoreFacesRestriction.Us = true;
    }
  }

  public static void UpgradeBlocks(AllConstruct C, IEnumerable<Vector3i> LPs, Version version)
  {
    // Maps each local position to the block there; the overload above skips any null results.
    ConstructExtraInfo.UpgradeBlocks(LPs.Select<Vector3i, Block>((Func<Vector3i, Block>) (p => C.AllBasics.GetBlockViaLocalPosition(p))), version);
  }

  public static void UpgradeConstruct(AllConstruct C, Version version)
  {
    // A missing save version is treated as 2.0.0 before the threshold comparison.
    if ((object) version == null)
      version = new Version(2, 0, 0);
    ConstructExtraInfo.UpgradeBlocks((IEnumerable<Block>) C.AllBasics.AliveAndDead.Blocks, version);
  }

  private void DoubleArray()
  {
    if (this.bEI == null || this.bEI.Length == 0)
      return;
    int length = this.bEI.Length;
    int readIndex = 0;
    try
    {
      // Example: [5, 2, 0.1, 0.2, 7, 0] gives block 5 two values and block 7 none; readIndex goes
      // 0, 2, 4, 6 and the loop ends at length 6.
      while (readIndex < length)
      {
        int blockId = (int) this.bEI[readIndex++];
        int valueCount = (int) this.bEI[readIndex++];
        for (int valueIndex = 0; valueIndex < valueCount; ++valueIndex)
          ExtraInfoArrayReadPackage.DataArray[valueIndex] = this.bEI[readIndex + valueIndex];
        int nextRecordIndex = readIndex + valueCount;
        if (blockId < this._construct.AllBasics.AliveAndDead.Count)
        {
          if (this._construct.AllBasics.AliveAndDead[blockId] != null)
            this._construct.AllBasics.AliveAndDead[blockId].SetExtraInfo(new ExtraInfoArrayReadPackage(valueCount));
        }
        else
          AdvLogger.LogError(string.Format("Cannot give extra info for block |{0} because only contains {1} blocks. Probably because some blocks were not loaded correctly (duplicate positions) so things were thrown out of order.", (object) blockId, (object) this._construct.AllBasics.AliveAndDead.Count), LogOptions.All);
        readIndex = nextRecordIndex;
      }
    }
    catch (Exception ex)
    {
      // A count that runs past the end throws here; records already applied stay applied.
      AdvLogger.LogException("The legacy data format loader (probably) ran over the ends of the array with i " + readIndex.ToString() + " and length " + length.ToString() + ". Some blocks might not have properly loaded their saved configuration.", ex, LogOptions.All);
    }
  }
}
