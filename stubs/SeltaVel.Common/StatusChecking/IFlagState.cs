// Replacement for the framework's IFlagState, written from its callers.

namespace SeltaVel.Common.StatusChecking
{
	public interface IFlagState
	{
	}
}
