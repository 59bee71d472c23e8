// Replacement for the framework's Added, written from its callers.

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// How a block came to be added to a construct.
	/// </summary>
	public enum Added
	{
		BlockAdded,
		BlockRepaired,
		FromStorage,
		Moved,
		Placed,
		Repaired,
		build
	}
}
