/*
 * Holds one repair attempt: the resource group, a material budget copied from it, the block the
 * repair system picks and the entity told about that pick. A repair system calls
 * YouCanRepairThisBlock, then TryToRepairBlock repairs that block only if its material cost fits
 * the budget and RepairToBlock succeeds, and then draws the cost from the store.
 */
using SeltaVel.Ftd.Avatar.Repair;
using SeltaVel.Modding.Types;

public class RepairStub
{
  public bool blockHasBeenRepaired;
  public Block blockToRepair;
  public IResourceStoreGroup resourceStore;
  public IRepairEntity RE;

  public bool ExternalSource { get; set; }

  /// <summary>
  /// Infinity when built without a store, so affordability checks pass.
  /// </summary>
  public float material = float.PositiveInfinity;

  public RepairStub()
  {
  }

  public RepairStub(IResourceStoreGroup resourceStore)
  {
    this.resourceStore = resourceStore;
    this.UpdateResourceStoreResources();
  }

  public void SetRepairEntity(IRepairEntity RE) => this.RE = RE;

  public IRepairEntity GetRepairEntity() => this.RE;

  public void UpdateResourceStoreResources()
  {
    this.material = (float) this.resourceStore.iMaterial.Quantity;
  }

  public bool IsThereABlockToRepair() => this.blockToRepair != null;

  public void YouCanRepairThisBlock(Block B)
  {
    this.blockToRepair = B;
    if (this.RE == null)
      return;
    this.RE.AssignBlock(B);
  }

  public bool CanWeAffordToRepairThisItem(ItemDefinition item) => (double) item.Cost.Material <= (double) this.material;

  /// <summary>
  /// Strictly above 0.25, so a budget of exactly 0.25 reports false.
  /// </summary>
  public bool CanWeAffordToRepairAnything() => (double) this.material > 0.25;

  public void UnscheduleRepair()
  {
    if (this.blockToRepair == null)
      return;
    this.blockToRepair.UnscheduleForRepair();
  }

  public void TryToRepairBlock()
  {
    if (!this.CanWeAffordToRepairThisItem(this.blockToRepair.item) || !this.blockToRepair.RepairToBlock())
      return;
    this.resourceStore.iMaterial.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(this.blockToRepair.item.Cost.Material);
    this.blockHasBeenRepaired = true;
  }
}
