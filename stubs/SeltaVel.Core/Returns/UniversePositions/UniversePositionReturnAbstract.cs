// Replacement for the framework's UniversePositionReturnAbstract (a base for universe position returns), written from its subclasses.
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public abstract class UniversePositionReturnAbstract : IUniversePositionReturn
	{
		public abstract Vector3d Position { get; }

		public abstract bool Valid { get; }
	}
}
