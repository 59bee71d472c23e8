/// <summary>
/// Records an assigned block; its virtual queries return fixed defaults for subclasses.
/// </summary>
public class RepairEntity
{
  public Block blockAssigned;

  public void BlockAssigned(Block B) => this.blockAssigned = B;

  public virtual bool StillExists() => true;

  public virtual bool AllowFasterOption() => false;

  public virtual bool IsFasterOption() => false;
}
