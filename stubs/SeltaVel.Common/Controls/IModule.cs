// Replacement for the framework's IModule, written from its callers.

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// A control module of a block; User is the block it belongs to.
	/// </summary>
	public interface IModule
	{
		IControlUser User { get; }
	}
}
