/*
 * Base store for one team that holds a material level and an optional energy level. It answers
 * lookups by resource type, takes in salvage from destroyed blocks, and reports shortfalls,
 * surpluses and how many times a cost can be paid. Salvage either fills the store, turning the
 * overflow into a dump, or goes straight into a dump for commodity stores.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.FromTheDepths.Planets;
using Newtonsoft.Json;
using System;
using SeltaVel.Ftd.Planets.Instances.Resources;

[Serializable]
public abstract class ResourceStoreAbstract : IResourceStore, IResourceStoreGroup
{
 
  /// <summary>
  /// When true and the salvage comes from the store's own team, everything goes into a dump instead
  /// of the store.
  /// </summary>
  public abstract bool IsCommodityStore { get; }

  public ResourceStoreAbstract(ObjectId factionId) => this.TeamId = factionId;

  [JsonIgnore]
  public virtual IResourcePacket iMaterial { get; set; }

  [JsonIgnore]
  public virtual IResourcePacket iEnergy { get; set; }

  public ObjectId TeamId { get; set; }

  /// <summary>
  /// Any type other than material or energy returns null.
  /// </summary>
  public IResourcePacket GetResourceObject(enumResourceType type)
  {
    IResourcePacket resourceObject = (IResourcePacket) null;
    switch (type)
    {
      case enumResourceType.material:
        resourceObject = this.iMaterial;
        break;
      case enumResourceType.energy:
        resourceObject = this.iEnergy;
        break;
    }
    return resourceObject;
  }

  public void GiveResourceAndExp(
    float material,
    ObjectId teamOfDestroyedEntity,
    Vector3d universePositionOfDamage)
  {
    this.GiveResourceAndExp(material, 0.0f, teamOfDestroyedEntity, universePositionOfDamage);
  }

  public void GiveResourceAndExp(
    float material,
    float energy,
    ObjectId teamOfDestroyedEntity,
    Vector3d universePositionOfDamage)
  {
    // The instance's drop setting scales salvage from other teams; the store's own team always
    // gets full value.
    float dropFactor = (float) InstanceSpecification.i.Header.CommonSettings.EnemyBlockDestroyedResourceDrop;
    if (teamOfDestroyedEntity == this.TeamId)
      dropFactor = 1f;
    if (this.IsCommodityStore && teamOfDestroyedEntity == this.TeamId)
    {
      ResourceDumpSync.CreateNewDump(universePositionOfDamage, teamOfDestroyedEntity, material, energy);
    }
    else
    {
      // Give returns what did not fit, which is dumped below for own-team salvage. Energy is
      // skipped when iEnergy is null.
      float materialLeft = this.iMaterial.Give(material * dropFactor);
      float energyLeft = this.iEnergy != null ? this.iEnergy.Give(energy * dropFactor) : 0.0f;
      if (teamOfDestroyedEntity != this.TeamId)
      {
        // Experience uses the unscaled amount, for example 500 material gives 10 experience.
        // Overflow from other teams' salvage is not dumped.
        float experience = material * 0.02f;
        ExperienceManager.Instance.ExperienceForTeam(this.TeamId, experience);
      }
      else
      {
        // Own-team overflow is dumped only if material is left over; leftover energy alone is
        // dropped.
        if ((double) materialLeft <= 0.0)
          return;
        ResourceDumpSync.CreateNewDump(universePositionOfDamage, teamOfDestroyedEntity, materialLeft, energyLeft);
      }
    }
  }

  /// <summary>
  /// Both this and GetSurplus call iEnergy directly, so they need both levels to be set.
  /// </summary>
  public RawAndProcessedResourcePacket GetDesiredExtra(float m, float en)
  {
    return new RawAndProcessedResourcePacket()
    {
      m = this.iMaterial.NeededToGetToThisLevel(m),
      en = this.iEnergy.NeededToGetToThisLevel(en)
    };
  }

  public RawAndProcessedResourcePacket GetSurplus(float m, float en)
  {
    return new RawAndProcessedResourcePacket()
    {
      m = this.iMaterial.ExtraAboveThisLevel(m),
      en = this.iEnergy.ExtraAboveThisLevel(en)
    };
  }

  public float Afford(float costs)
  {
    // A cost of zero can be paid without limit. Otherwise, for example, 300 stored against a cost
    // of 100 gives 3.
    return (double) costs == 0.0 ? float.PositiveInfinity : (float) this.iMaterial.Quantity / costs;
  }

  /// <summary>
  /// All or nothing: nothing is taken unless the full amount is present.
  /// </summary>
  public bool TakeIfAvailable(float M)
  {
    if ((double) this.iMaterial.Quantity < (double) M)
      return false;
    this.iMaterial.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(M);
    return true;
  }

  public bool IsEmpty(float threshold = 0.0001f)
  {
    // Empty only when both material and energy are below the threshold; a null iEnergy is not
    // allowed here.
    return (double) this.iMaterial.fQuantity < (double) threshold && (double) this.iEnergy.fQuantity < (double) threshold;
  }

  public ResourcePacket ToResourcePacket() => new ResourcePacket(this.iMaterial.fQuantity);
}
