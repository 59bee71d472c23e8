// Replacement for the framework's ICastableEntity, written from its callers.
using SeltaVel.Core.Types;

namespace SeltaVel.GridCasts.Interfaces
{
	/// <summary>
	/// A grid of elements that grid casts can be run through: its extent and its elements.
	/// </summary>
	public interface ICastableEntity
	{
		Vector3i GetMin();
		Vector3i GetMax();
		IElement GetElement(Vector3i position);
	}
}
