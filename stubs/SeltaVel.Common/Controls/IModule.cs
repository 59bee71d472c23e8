// Replacement for the framework's IModule, written from its callers.

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// A module of a block that a construct keeps in a store of modules of its kind.
	/// </summary>
	public interface IModule
	{
	}
}
