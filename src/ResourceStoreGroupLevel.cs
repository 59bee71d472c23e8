/*
 * Combines one resource type across a list of stores. Quantity and Maximum are sums over the
 * stores. Give and Take pass the remaining amount through the stores in list order, stopping once
 * nothing is left. Setting the totals directly throws an exception.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ResourceStoreGroupLevel : ResourceLevelAbstract
{
  public static ILocFile _locFile;
  public enumResourceType _type;

  public override double Quantity
  {
    // Every store must return a level for this type, or the sum fails on null.
    get => (double) this._stores.Sum<IResourceStore>((Func<IResourceStore, double>) (t => t.GetResourceObject(this._type).Quantity));
    // fQuantity's setter also goes through here, so setting either one throws.
    set => throw new NotImplementedException("Not supposed to happen");
  }

  public override float Maximum
  {
    get => this._stores.Sum<IResourceStore>((Func<IResourceStore, float>) (t => t.GetResourceObject(this._type).Maximum));
    set => throw new NotImplementedException("Not supposed to happen");
  }

  public List<IResourceStore> _stores { get; private set; }

  public ResourceStoreGroupLevel(List<IResourceStore> stores, enumResourceType type)
  {
    this._stores = stores;
    this._type = type;
  }

  /// <summary>
  /// Example: giving 100 to stores that can hold 30 and then 100 leaves 70 after the first and 0
  /// after the second, so the loop stops and 0 is returned.
  /// </summary>
  public override float Give(float f)
  {
    foreach (IResourceStore store in this._stores)
    {
      f = store.GetResourceObject(this._type).Give(f);
      if ((double) f <= 0.0)
        break;
    }
    return f;
  }

  public override float TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(float f)
  {
    // A NaN request takes nothing and reports that nothing more is needed.
    if (float.IsNaN(f))
      return 0.0f;
    foreach (IResourceStore store in this._stores)
    {
      f = store.GetResourceObject(this._type).TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(f);
      if ((double) f <= 0.0)
        break;
    }
    return f;
  }

  public override string ToString()
  {
            // An infinite total shows the localised "Infinite!" text instead of a number.
            return (float)this.Quantity != float.PositiveInfinity ? Mathf.RoundToInt((float)this.Quantity).ToString() : ResourceStoreGroupLevel._locFile.Get("Return_Infinite", "Infinite!", true);
  }

  public override enumResourceType Type
  {
    get => this._type;
    set => this._type = value;
  }

  public override float fQuantity
  {
    get => (float) this.Quantity;
    set => this.Quantity = (double) value;
  }

  static ResourceStoreGroupLevel() => ResourceStoreGroupLevel._locFile = Loc.GetFile("Resources_Transfer_StoreGroupLevel");
}
