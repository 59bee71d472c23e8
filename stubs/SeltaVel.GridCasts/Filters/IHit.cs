// Replacement for the framework's IHit, written from its callers.

namespace SeltaVel.GridCasts.Filters
{
	/// <summary>
	/// One hit of a grid cast.
	/// </summary>
	public interface IHit
	{
	}
}
