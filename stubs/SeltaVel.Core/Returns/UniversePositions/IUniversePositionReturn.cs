// Replacement for the framework's IUniversePositionReturn (gives a position in the universe while it is valid), written from its callers.
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public interface IUniversePositionReturn
	{
		Vector3d Position { get; }

		bool Valid { get; }
	}
}
