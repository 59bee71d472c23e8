/*
 * Keeps a single material amount that can be raised or lowered by item costs, other packets or
 * plain numbers, scaled, and shown as text. Text goes through a localisation file that the static
 * constructor loads once for the whole class.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Types;
using UnityEngine;


[Serializable]
public class ResourcePacket
{
  /// <summary>
  /// Shared by every instance and set by the static constructor, which runs before the first use of
  /// the class.
  /// </summary>
  public static ILocFile _locFile;

  public float Material;

  public ResourcePacket()
  {
    this.Material = 0.0f;
  }

  public ResourcePacket(float material) => this.Material = material;

  public ResourcePacket(ResourcePacket rc) => this.Material = rc.Material;

  public ResourcePacket Copy() => new ResourcePacket(this.Material);

  /// <summary>
  /// A null item leaves the amount unchanged; otherwise the item's Cost.Material is added as a
  /// float.
  /// </summary>
  public void Add(ItemDefinition item)
  {
    if (item == null)
      return;
    this.Material += (float) item.Cost.Material;
  }

  public void Subtract(float costs) => this.Material -= costs;

  public void Add(ResourcePacket rc)
  {
    if (rc == null)
      return;
    this.Material += rc.Material;
  }

  public void Add(float rc) => this.Material += rc;

  public void Remove(ItemDefinition item)
  {
    if (item == null)
      return;
    this.Material -= (float) item.Cost.Material;
  }

  public float ConvertToResourcePointCost() => this.Material;

  /// <summary>
  /// The scaled amount is passed through Rounding.R2 before it is stored.
  /// </summary>
  public void FactorBy(float f) => this.Material = Rounding.R2(this.Material * f);

  public override string ToString()
  {
    return ResourcePacket._locFile.Format("Return_Material", "{0} material", Rounding.R0(this.Material));
  }

  public string ToStringInK()
  {
    // Values under 500, negatives included, go through Rounding.R0. Larger values are shown in
    // thousands: 12400 gives "12K", and 600 gives "1K".
    return (double) this.Material < 500.0 ? Rounding.R0(this.Material).ToString() : string.Format("{0}K", Mathf.Round(this.Material / 1000f));
  }

  static ResourcePacket() => ResourcePacket._locFile = Loc.GetFile("Resources_Packet");
}
