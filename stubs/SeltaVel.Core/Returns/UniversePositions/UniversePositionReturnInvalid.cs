// Replacement for the framework's UniversePositionReturnInvalid (a universe position return that is never valid, given where nothing is selected), written from its callers.
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public class UniversePositionReturnInvalid : UniversePositionReturnAbstract
	{
		public override Vector3d Position => Vector3d.Zero;

		public override bool Valid => false;
	}
}
