/*
 * Handheld repair tool: a left click, single or held, casts from the camera against every
 * construct and, on a hit, asks that construct's repair system to choose and mend one block using
 * the team's resources near the item. StartingWithItem must run before any click, because it
 * creates the caster that writes into _ourReturn.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Ftd.Avatar.Items;
using SeltaVel.Ftd.Avatar.Repair;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using UnityEngine;

public class RepairSkill : CharacterItem, IRepairEntity
{
  private GridCasting _ourCaster;
  private readonly GridCastReturn _ourReturn = new GridCastReturn();

  public override string PrimaryFunctionDescription => "Repair";

  public void AssignBlock(Block B)
  {
  }

  public bool IsBlockAssigned(Block B) => false;

  public bool StillExists() => true;

  public bool AllowFasterOption() => false;

  public bool IsFasterOption() => true;

  public override void LeftClick() => this.Repair();

  public override void LeftClickContinuous() => this.Repair();

  public override void StartingWithItem()
  {
    base.StartingWithItem();
    this._ourCaster = new GridCasting(this._ourReturn);
  }

  public void Repair()
  {
    Transform transform = CameraManager.GetSingleton().transform;
    // The cast starts at the camera position and follows its view direction, and light blocks are
    // switched on in both the return and the caster so they count as hits.
    this._ourReturn.Setup(transform.position, transform.forward, 60f, 1);
    this._ourReturn.ReturnLightBlocks = true;
    this._ourCaster.ReturnLightBlocks = this._ourReturn.ReturnLightBlocks;
    this._ourCaster.AllConstructs((IEnumerable<ICastableParent>) StaticConstructablesManager.constructables, (Func<ICastableParent, bool>) null);
    if (this._ourReturn.HitSomething)
    {
      ResourceStoreGroup resourceStore = new ResourceStoreGroup();
      resourceStore.CalculateForGameWorldPosition(GAME_STATE.MyTeam, this.transform.position, false);
      // The stub copies the group's material total when built, and this skill is set as its entity
      // so the chosen block is passed back through AssignBlock.
      RepairStub RS = new RepairStub((IResourceStoreGroup) resourceStore)
      {
        ExternalSource = true
      };
      RS.SetRepairEntity((IRepairEntity) this);
      this._ourReturn.FirstHit.BlockHit.GetConstructable().RepairsRestricted.WhichBlockCanIRepair(RS);
      if (RS.IsThereABlockToRepair())
        this._ourReturn.FirstHit.BlockHit.GetConstructable().RepairsRestricted.RepairBlock(RS);
    }
    // Runs whether or not anything was hit, releasing the shared return before the next click.
    this._ourReturn.FinishedWithForNow();
  }
}
