/*
 * Gathers the resource stores that one team can draw on near a game position into a shared list. A
 * ResourceStoreGroupLevel reads that list to sum and spend material across the stores.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.Resources;
using System.Collections.Generic;
using UnityEngine;

public class ResourceStoreGroup : IResourceStoreGroup
{


    /// <summary>
    /// Set by CalculateForGameWorldPosition from the given game position.
    /// </summary>
    public Vector3d UniversalPosition;

    public IResourcePacket iMaterial { get; private set; }

    public List<IResourceStore> Stores { get; private set; }

    public ObjectId Team { get; private set; }

    public ResourceStoreGroup()
  {
    this.Stores = new List<IResourceStore>();
    // The level keeps this same list, so later Clear and Add calls are seen by iMaterial without
    // rebuilding it.
    this.iMaterial = (IResourcePacket) new ResourceStoreGroupLevel(this.Stores, enumResourceType.material);
  }

  public ResourceStoreGroup CalculateForGameWorldPosition(
    ObjectId id,
    Vector3 gp,
    bool forceLocalIfGameModeAllows)
  {
    this.UniversalPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(gp);
    // Cleared on each call, so the group can be reused for another team or position.
    this.Stores.Clear();
    this.Team = id;
    for (int index = 0; index < ForceManager.Instance.forces.Count; ++index)
    {
      Force force = ForceManager.Instance.forces[index];
      // A force counts only if it exists, belongs to the team, is not flagged to keep separate
      // resources, and is within ResourceUsageDistance horizontally.
      if (force.Exists && force.FactionId == id && (!force.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate) && (double) force.DistanceFromGameWorldPositionNoY(gp) < (double) CampaignConstants.ResourceUsageDistance))
        this.Stores.Add(force.GetResourceStore());
    }
    // The team-wide store goes last. Because the level spends stores in list order, nearby forces
    // are drained before it.
    if (!forceLocalIfGameModeAllows)
      this.Stores.Add((IResourceStore) SeltaVel.Ftd.Planets.Instances.Resources.ResourceManager.GetResourceStore(id));
    return this;
  }

  public bool TakeIfAvailable(float M)
  {
    if ((double) this.iMaterial.Quantity < (double) M)
      return false;
    this.iMaterial.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(M);
    return true;
  }

  public float Afford(float costs)
  {
    return (double) costs == 0.0 ? float.PositiveInfinity : (float) this.iMaterial.Quantity / costs;
  }
}
