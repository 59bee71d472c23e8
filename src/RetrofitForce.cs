/*
 * Retrofits a force that is not in play, with no construct to compare against. The alive cost of
 * the old blueprint plus the material the force holds forms a budget in a temporary team store.
 * The force's source is then swapped to the new blueprint, and repairs are paid from that budget
 * block by block. Finally, the held material is returned and what is left is dumped.
 */
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Ftd.Planets;
using SeltaVel.FromTheDepths.Planets;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;

public static class RetrofitForce
{
  public static void RetrofitThisForce(Force force, Blueprint blueprintToRetrofitTo)
  {
    if (force.MothershipAndDrone.IsMothership)
      blueprintToRetrofitTo.RemoveDrones();
    else
      blueprintToRetrofitTo.PrepareDronesForRetrofitSpawn();
    // Captured before ZenlelixAmmender.RetrofitThisForce so it can be copied back afterwards.
    ConstructableSpecialInfo specialInfo = new ConstructableSpecialInfo(force.ZENLELIX.ZENLELIX);
    Blueprint blueprint = force.Source.GetBlueprint();
    ResourcePacket resourcePacket = blueprint.CalculateResourceCost(ValueQueryType.AliveSub);
    int blockCount = blueprint.CalculateAliveBlockCount();
    float previousMaterial = force.ZENLELIX.Material;
    // For example, an alive cost of 2000 plus 300 held gives a budget of 2300.
    resourcePacket.Material += previousMaterial;
    blueprintToRetrofitTo.SetAllBlocksDeadRecursive(DeadState.Dead);
    force.Source = (IForceSource) new ForceBlueprintSource(blueprintToRetrofitTo, force.Data);
    TeamResourceStore store = new TeamResourceStore(force.FactionId);
    store.Material.SetQuantity((double) resourcePacket.Material);
    ZenlelixAmmender.RetrofitThisForce(force.ZENLELIX);
    ForceRepairer forceRepairer = new ForceRepairer(store);
    int repairs = 0;
    while (true)
    {
      // Stops when a repair does not return OneBlock, or after as many repairs as the old
      // blueprint had alive blocks.
      if (forceRepairer.AttemptRepair(force, false) != RepairResult.OneBlock || ++repairs >= blockCount)
        break;
    }
    // The force gets back at most what it held before. For example, if 100 remains of a previous
    // 300, the force gets 100 and the store is left with 0.
    force.ZENLELIX.Material = Mathf.Min(previousMaterial, store.Material.fQuantity);
    store.Material.fQuantity -= force.ZENLELIX.Material;
    ZenlelixAmmender.CopyOverOnlyTheStateStuffWhenRetrofittingForce(force.ZENLELIX, specialInfo);
    // Whatever ClampAllResourcesToMax returns is added back to the store, so it can be dumped.
    store.Material.fQuantity += ZenlelixAmmender.ClampAllResourcesToMax(force.ZENLELIX);
    if (!Net.IsClient && (double) store.iMaterial.fQuantity > 0.0)
    {
      ResourceDumpSync.CreateNewDump(force.GetUniversalPositionOfForce(false), force.FactionId, store.iMaterial.fQuantity, 0.0f);
    }
    force.ZENLELIX.RepairMode = RepairMode.Repairing;
  }
}
