/// <summary>
/// The nature of a change of a block's state, as seen by the block and its listeners.
/// </summary>
public interface IBlockStateChange
{
	BlockStateChangeType Type { get; }

	bool IsNewlyPlaced { get; }

	bool IsAvailableToConstruct { get; }

	bool IsRepaired { get; }

	bool InitiatedOrInitiatedInUnrepairedState_OnlyCalledOnce { get; }

	bool FullyLoadedAndInitiated_OnlyCalledOnce { get; }

	bool HasTakenSomeDamage { get; }

	bool Killed { get; }

	bool KilledOrSeparated { get; }

	bool IsLostToConstructable { get; }

	bool IsLostToConstructOrConstructLost { get; }

	bool ConstructTakenOutOfPlay { get; }

	bool IsPermanentlyRemovedOrConstructDestroyed { get; }
}
