/// <summary>
/// One change of a block's state. The flags group the change types the way the listeners test them:
/// a block joins its construct's stores when it becomes available (placed, spawned from a blueprint,
/// repaired) and leaves them when it is lost (killed, separated, removed, or its construct destroyed
/// or dismantled while the block is alive). Dead blocks only see the permanent removal.
/// </summary>
public class BlockStateChange : IBlockStateChange
{
	public BlockStateChange(BlockStateChangeType type)
	{
		Type = type;
	}

	public BlockStateChangeType Type { get; }

	public bool IsNewlyPlaced => Type == BlockStateChangeType.FirstAvailableToConstruct;

	public bool IsAvailableToConstruct => Type == BlockStateChangeType.FirstAvailableToConstruct || Type == BlockStateChangeType.SpawnedForLoadedBlueprint || Type == BlockStateChangeType.Repaired;

	public bool IsRepaired => Type == BlockStateChangeType.Repaired;

	public bool InitiatedOrInitiatedInUnrepairedState_OnlyCalledOnce => Type == BlockStateChangeType.FirstAvailableToConstruct || Type == BlockStateChangeType.SpawnedForLoadedBlueprint || Type == BlockStateChangeType.KilledOrSeparatedButMaintainedForBlueprints;

	public bool FullyLoadedAndInitiated_OnlyCalledOnce => Type == BlockStateChangeType.AvailableToConstruct;

	// Raised on every damaging hit, fatal or not.
	public bool HasTakenSomeDamage => Type == BlockStateChangeType.KilledByDamage;

	public bool Killed => Type == BlockStateChangeType.DestroyedInToDebris;

	public bool KilledOrSeparated => Type == BlockStateChangeType.DestroyedInToDebris || Type == BlockStateChangeType.SeparatedDamagedRemains;

	public bool IsLostToConstructable => KilledOrSeparated || Type == BlockStateChangeType.LostFromWorld;

	public bool IsLostToConstructOrConstructLost => IsLostToConstructable || Type == BlockStateChangeType.vehicleBeingDestroyedAlive || Type == BlockStateChangeType.vehicleBeingDismantledAlive;

	public bool ConstructTakenOutOfPlay => Type == BlockStateChangeType.vehicleBeingDismantledAlive || Type == BlockStateChangeType.vehicleBeingDismantledDead;

	public bool IsPermanentlyRemovedOrConstructDestroyed => Type == BlockStateChangeType.LostFromWorld || Type == BlockStateChangeType.LostFromDeadList || Type == BlockStateChangeType.vehicleBeingDestroyedAlive || Type == BlockStateChangeType.vehicleBeingDestroyedDead || Type == BlockStateChangeType.vehicleBeingDismantledAlive || Type == BlockStateChangeType.vehicleBeingDismantledDead;
}
