/// <summary>
/// Repair entity tied to a block. It exists only while that block is non-null and alive, and it
/// counts as the faster option.
/// </summary>
public class RepairEntityTentacle : RepairEntity
{
	public Block B;

	public RepairEntityTentacle(Block B)
	{
		this.B = B;
	}

	public override bool StillExists()
	{
		if (B != null)
		{
			return B.IsAlive;
		}
		return false;
	}

	public override bool AllowFasterOption()
	{
		return false;
	}

	public override bool IsFasterOption()
	{
		return true;
	}
}
