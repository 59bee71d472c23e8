// Replacement for the framework's PositionReturnInvalid (a position return that is never valid, given where there is nothing to follow), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
	public class PositionReturnInvalid : PositionReturnAbstract
	{
		public override bool Valid => false;

		public override Vector3 Position => Vector3.zero;
	}
}
