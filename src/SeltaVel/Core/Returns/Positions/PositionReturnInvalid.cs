/*
 * A position result that is never valid and reports the origin.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
	public class PositionReturnInvalid : PositionReturnAbstract
	{
		public override bool Valid => false;

		public override Vector3 Position => Vector3.zero;
	}
}
