/*
 * Rebuilds an in-play construct to match a new blueprint. Blueprint blocks are marked alive
 * wherever a matching live block already exists, and the material of parts that will not carry
 * over is refunded as a dump. The old construct is then destroyed and a new one is spawned at the
 * same position and rotation, in the same force, with the same unique id. Resource levels are
 * clamped afterwards, and the force is left in repair mode so it rebuilds the dead blocks. Block
 * matching recurses through subconstructs.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Persistence.Inits;
using System.Linq;
using UnityEngine;

public static class RetrofitConstruct
{
  public static MainConstruct Retrofit(MainConstruct C, Blueprint BP, NetworkViewID nvid)
  {
    ResourcePacket cashBack = new ResourcePacket();
    // Everything starts dead, so only the matches found below come out alive.
    BP.SetAllBlocksDeadRecursive(DeadState.Dead);
    // Drones are spawned only when the force is not a mothership.
    RetrofitConstruct.FlagAsAliveAndGatherResource((AllConstruct) C, BP, cashBack, !C.GetForce().MothershipAndDrone.IsMothership);
    // Clients do not create dumps, and refunds of 0.01 or less are ignored.
    if (!Net.IsClient && (double) cashBack.Material > 0.00999999977648258)
    {
      ResourceDumpSync.CreateNewDump(((IThreadedGameObject) C.GameObject).GlobalPosition.GetCoord().UniversalPosition, C.GetTeam(), cashBack.Material, 0.0f);
    }
    // Position, rotation, force and id are read before the old construct is destroyed.
    Vector3d universalPosition = ((IThreadedGameObject) C.GameObject).GlobalPosition.GetCoord().UniversalPosition;
    Quaternion mainThreadRotation = C.MainThreadRotation;
    Force force = C.GetForce();
    int uniqueId = C.UniqueId;
    C.DestroyCompletely(DestroyReason.OutOfPlay, false);
    MainConstruct mainConstruct = new BlueprintInitialisation()
    {
      ForceAdjuster = new PutInForce(force)
    }.Run(new BlueprintPositioning(universalPosition, mainThreadRotation), new Blueprint2Construct(BP, Assets.Scripts.SpawnInstructions.MaintainState), force.FactionId);
    mainConstruct.UniqueId = uniqueId;
    if (!Get.IsUnitTesting)
      mainConstruct.MP.SetNvid(nvid);
    // Drones that come out with no alive blocks are set dead.
    foreach (MainConstruct myJustLoadedDrone in mainConstruct.Drones.MyJustLoadedDrones)
    {
      if (((IAllBasicsRestricted) myJustLoadedDrone.AllBasics).GetNumberAliveBlocks() == 0)
        myJustLoadedDrone.SetDead();
    }
    ZenlelixAmmender.ClampAllResourcesToMax(force.ZENLELIX);
    force.ZENLELIX.RepairMode = RepairMode.Repairing;
    ZenlelixAmmender.CopyOverTopSpeedAndCruiseSpeedInfo(force.ZENLELIX, BP.ZENLELIX);
    return mainConstruct;
  }

  private static void FlagAsAliveAndGatherResource(
    AllConstruct C,
    Blueprint BP,
    ResourcePacket cashBack,
    bool spawnDrones)
  {
    int length = BP.BlockIds.Length;
    // Starts from the cost of all alive blocks and their contents. Each matched block's cost is
    // then subtracted, leaving the cost of the blocks being lost. For example, 1000 alive minus
    // 800 matched leaves a refund of 200.
    ResourcePacket resourceCost = C.AllBasicsRestricted.GetResourceCost(ValueQueryType.IncludeContents | ValueQueryType.AliveOnly);
    for (int index = 0; index < length; ++index)
    {
      Block blockViaLocalPosition = C.AllBasicsRestricted.GetBlockViaLocalPosition((Vector3i) BP.BLP[index]);
      // A block matches only if the same item number sits at the same local position and is alive.
      if (blockViaLocalPosition != (Block) null && blockViaLocalPosition.itemNumber == BP.BlockIds[index] && blockViaLocalPosition.IsAlive)
      {
        BP.BlockState[index] = DeadState.Alive;
        ++BP.AliveCount;
        resourceCost.Subtract(blockViaLocalPosition.GetBlockMaterialCost(ContentsCostType.Destructive));
      }
    }
    // Results below -0.001 are logged and set to zero before being added to the refund.
    if ((double) resourceCost.Material < -0.001)
    {
      AdvLogger.LogError(string.Format("Refunded material should not be less than zero (was {0}) in {1}.Clamping to 0.", resourceCost.Material, "RetrofitConstruct"));
      resourceCost.Material = 0.0f;
    }
    cashBack.Add(resourceCost);
    var subConstructList = C.AllBasicsRestricted.SubConstructList;
    for (int index = 0; index < BP.GetNumberOfSubConstructablesDirectlyOnThisBlueprint(); ++index)
    {
      Blueprint BP_ = BP.GetSubConstructableDirectlyOnThisBlueprint(index);
      // A subconstruct is matched by its spawned local position; the first one found is used.
      AllConstruct allConstruct = subConstructList.FirstOrDefault<SubConstruct>((Func<SubConstruct, bool>) (t => (Vector3) t.SpawnedLocalPosition == BP_.LocalPosition));
      if (allConstruct != null)
      {
        RetrofitConstruct.FlagAsAliveAndGatherResource(allConstruct, BP_, cashBack, spawnDrones);
      }
      else
      {
        // An unmatched subconstructable is kept but fully dead. An unmatched drone is removed from
        // the blueprint when drones are not spawned, and the index steps back so the next entry is
        // not skipped. Otherwise it is kept dead and prepared for spawning.
        if (BP_.GetConstructableType() == enumConstructableTypes.subconstructable)
        {
          AdvLogger.LogInfo("Did not find the sub object from the blueprint on the constructable- will set everything to dead");
          BP_.SetAllBlocksDeadRecursive(DeadState.Dead);
        }
        else if (!spawnDrones)
        {
            BP.SCs.RemoveAt(index);
            index--;
          AdvLogger.LogInfo("Removing drone from the blueprint.");
        }
        else
        {
          BP_.SetAllBlocksDeadRecursive(DeadState.Dead);
          BP_.PrepareDroneForRetrofitSpawn();
        }
      }
    }
    foreach (SubConstruct SC in subConstructList)
    {
      // Existing subconstructs that have no blueprint entry at their position are refunded at full
      // cost, including their own sub-objects.
      bool hasCounterpart = BP.SCs.Count > 0 && BP.SCs.Any<Blueprint>((Func<Blueprint, bool>) (t => t.LocalPosition == (Vector3) SC.SpawnedLocalPosition));
      if (!hasCounterpart)
      {
        cashBack.Add(((IAllBasicsRestricted) SC.AllBasics).GetResourceCost(ValueQueryType.IncludeContents | ValueQueryType.AliveOnly | ValueQueryType.IncludeSubObjects));
        AdvLogger.LogWarning("Sub object not found on new blueprint, whole cost refunded");
      }
    }
  }
}
