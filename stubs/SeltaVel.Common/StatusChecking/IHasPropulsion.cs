// Replacement for the framework's IHasPropulsion, written from its callers.

namespace SeltaVel.Common.StatusChecking
{
	public interface IHasPropulsion
	{
	}
}
