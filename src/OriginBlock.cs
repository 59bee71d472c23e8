/// <summary>
/// Registers this block with the construct's origin registry once, when it is first initiated, and
/// unregisters it when it is permanently removed or the construct is destroyed.
/// </summary>
public class OriginBlock : Block
{
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.InitiatedOrInitiatedInUnrepairedState_OnlyCalledOnce)
		{
			MainConstruct.OriginRestricted.RegisterOrigin(this);
		}
		else if (change.IsPermanentlyRemovedOrConstructDestroyed)
		{
			MainConstruct.OriginRestricted.UnregisterOrigin(this);
		}
	}
}
