/*
 * Applies whole-construct commands to blocks by kind: balloons, missile launchpads, shield
 * projectors, AI mainframes, APS firing pieces, resources and repairs. Each command reads the
 * matching store or node set at call time and changes each block in it, so nothing is cached
 * between calls. RepairAll walks the construct tree recursively. KillConstruct deletes the
 * construct's whole force and acts only on the main thread.
 */
using System.Collections.Generic;
using SeltaVel.Ai;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Modding;
using SeltaVel.Ftd.Missiles;

[ConstructModule(typeof (IMainInteractions), typeof (IMainInteractionsRestricted))]
public class MainConstructInteraction : MainConstructModule, IMainInteractions
{
  public MainConstructInteraction(MainConstruct C)
    : base(C)
  {
  }

  public bool DeployAllBalloons()
  {
    // True when at least one balloon deployer exists.
    bool anyDeployer = false;
    for (int index = 0; index < this._construct.iBlockTypeStorage.BalloonStore.Count; ++index)
    {
      this._construct.iBlockTypeStorage.BalloonStore.Blocks[index].SetDemandForBalloon(1f);
      anyDeployer = true;
    }
    return anyDeployer;
  }

  /// <summary>
  /// Sets balloon demand to 0 on every deployer, the opposite of the demand 1 that
  /// DeployAllBalloons uses.
  /// </summary>
  public void SeverAllBalloons() => this._construct.iBlockTypeStorage.BalloonStore.Blocks.ForEach((System.Action<BalloonDeployer>) (t => t.SetDemandForBalloon(0.0f)));

  public void EquipWarheadType(enumMissileComponentType type)
  {
    foreach (LaunchpadAbstract missileLaunchPad in this._construct.iBlockTypeStorage.MissileLaunchPadStore.Blocks)
    {
      // The loop reads a copy of the component list while SetComponent rewrites the blueprint by
      // index.
      List<MissileComponent> components = new List<MissileComponent>((IEnumerable<MissileComponent>) missileLaunchPad.MissileBlueprint.Components);
      for (int index = 0; index < components.Count; ++index)
      {
        MissileComponent missileComponent = components[index];
        if (missileComponent.componentType == enumMissileComponentType.FragmentionBomb || missileComponent.componentType == enumMissileComponentType.AOEDamageBomb || missileComponent.componentType == enumMissileComponentType.Payload && missileComponent.componentType != type)
          missileLaunchPad.BlueprintBuilder.SetComponent(index, type);
      }
    }
  }

  public void SetFragConeAngle(float f)
  {
    foreach (LaunchpadAbstract missileLaunchPad in this._construct.iBlockTypeStorage.MissileLaunchPadStore.Blocks)
    {
      foreach (MissileComponent component in missileLaunchPad.MissileBlueprint.Components)
      {
        // The first parameter of each fragmentation component receives the angle; other components
        // are untouched.
        if (component.componentType == enumMissileComponentType.FragmentionBomb)
          component.parameters[0].Value = f;
      }
    }
  }

  public void SetShieldsMode(enumShieldType type)
  {
    foreach (ShieldProjector shieldProjector in this._construct.iBlockTypeStorage.ShieldProjectorStore.Blocks)
      shieldProjector.ShieldData.Type.Us = type;
  }

  public bool IsAnyMainframeInMode(MovementType mode)
  {
    // Returns false for a null or non-existent construct; mainframes without a node are skipped.
    if (this._construct != null && this._construct.Exists)
    {
      foreach (AIMainframe mainframe in this._construct.iBlockTypeStorage.MainframeStore.Blocks)
      {
        if (mainframe.Node != null && mainframe.Node.IsInMode(mode))
          return true;
      }
    }
    return false;
  }

  public AiNode GetAIInMode(MovementType mode)
  {
    // Returns the first AI node in the mode, in node-set order, or null if none matches.
    foreach (AiNode node in this._construct.NodeSetsRestricted.AiNodes.Nodes)
    {
      if (node.IsInMode(mode))
        return node;
    }
    return (AiNode) null;
  }

  public void RefillAPS()
  {
    foreach (AdvCannonFiringPiece importantBlock in this._construct.NodeSetsRestricted.AdvCannonNodeSet.ImportantBlocks)
    {
      // Each firing piece is emptied first and then instantly reloaded.
      importantBlock.ClearAllClips();
      importantBlock.InstantlyLoadShells();
    }
  }

  public void RefillMaterial()
  {
    IResourcePacket material = this._construct.GetForce().Material;
    // Fills to the force's current maximum.
    material.SetQuantity(material.Maximum);
  }

  public void RefillEnergy()
  {
    IResourcePacket energy = this._construct.GetForce().Energy;
    energy.SetQuantity(energy.Maximum);
  }

  private static void RepairAll(AllConstruct C)
  {
    // A construct being scrapped is not repaired, and neither are the subconstructs below it,
    // since the recursion comes after this return.
    if (C.State == enumConstructableState.scrapping)
      return;
    List<Block> blocks = C.AllBasics.AliveAndDead.Blocks;
    // Dead blocks are rebuilt and their repair actions run; damaged live blocks are set to full
    // health and their chunk colour or visibility refreshed.
    for (int index = blocks.Count - 1; index >= 0; --index)
    {
      Block block = blocks[index];
      if (!block.IsAlive)
      {
        block.RepairToBlock();
        C.BlockRepairedSoPerformAllActions(block);
      }
      else if (!(block.GetCurrentHealth() == block.item.Health))
      {
        block.SetCurrentHealth(block.item.Health);
        block.ChunkStuff.RequestChunkColorOrVisibilityChange();
      }
    }
    foreach (AllConstruct subConstruct in (List<SubConstruct>) C.AllBasics.SubConstructList)
      MainConstructInteraction.RepairAll(subConstruct);
  }

  public void RepairAll() => MainConstructInteraction.RepairAll((AllConstruct) this._construct);

  public void KillConstruct()
  {
    // Off the main thread the force is left alone and only an error is logged.
    if (Aux.IsMainThread)
      ForceManager.Instance.DeleteForce(this._construct.GetForce());
    else
      AdvLogger.LogError("Should not be trying to kill constructs from a background thread", LogOptions.All);
  }

  protected override void CleanUp(CleanUpPhase phase)
  {
  }
}
