// Replacement for the framework's IElement, written from its callers.

namespace SeltaVel.GridCasts.Interfaces
{
	public interface IElement
	{
	}
}
