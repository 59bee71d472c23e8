// Replacement for the framework's ICastableEntity, written from its callers.

namespace SeltaVel.GridCasts.Interfaces
{
	public interface ICastableEntity
	{
	}
}
