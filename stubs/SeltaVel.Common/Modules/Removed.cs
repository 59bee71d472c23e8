// Replacement for the framework's Removed, written from its callers.

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// How a block came to be removed from a construct.
	/// </summary>
	public enum Removed
	{
		BlockRemoved,
		BlockDamaged,
		Damaged,
		Deleted,
		Moved,
		Played,
		ToStorage,
		load,
		player
	}
}
