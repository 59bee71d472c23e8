// Replacement for the framework's IOverlapObject, written from its callers.

namespace SeltaVel.GridCasts.Interfaces
{
	public interface IOverlapObject
	{
	}
}
