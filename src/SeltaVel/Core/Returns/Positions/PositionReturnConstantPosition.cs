/*
 * A position result that is always valid and always returns the fixed point given to its
 * constructor.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
	public class PositionReturnConstantPosition : PositionReturnAbstract
	{
		private readonly Vector3 _position;

		public PositionReturnConstantPosition(Vector3 position)
		{
			_position = position;
		}

		public override bool Valid => true;

		public override Vector3 Position => _position;
	}
}
