// Replacement for the framework's IElement, written from its callers.

namespace SeltaVel.GridCasts.Interfaces
{
	/// <summary>
	/// One element of a grid that casts pass through, and whether there is anything alive in it.
	/// </summary>
	public interface IElement
	{
		bool IsEmptyOrDead();
		bool SomethingAlive();
	}
}
