/// <summary>
/// What happened to a block; raised through Block.StateChanged wrapped in a BlockStateChange.
/// </summary>
public enum BlockStateChangeType
{
	FirstAvailableToConstruct,
	SpawnedForLoadedBlueprint,
	KilledOrSeparatedButMaintainedForBlueprints,
	AvailableToConstruct,
	Loaded,
	Repaired,
	KilledByDamage,
	DestroyedInToDebris,
	SeparatedDamagedRemains,
	LostFromWorld,
	LostFromDeadList,
	vehicleBeingDestroyedAlive,
	vehicleBeingDestroyedDead,
	vehicleBeingDismantledAlive,
	vehicleBeingDismantledDead,
	TakenOwnershipOfByConstruct
}
