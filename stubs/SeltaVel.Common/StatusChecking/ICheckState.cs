// Replacement for the framework's ICheckState, written from its callers.

namespace SeltaVel.Common.StatusChecking
{
	/// <summary>
	/// A block that can check its own state and report it.
	/// </summary>
	public interface ICheckState
	{
		void CheckStatus(IStatusUpdate updater);
	}
}
