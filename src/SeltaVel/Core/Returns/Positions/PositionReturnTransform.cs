/*
 * Follows a Unity Transform, reading its position live on each access.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
	public class PositionReturnTransform : PositionReturnAbstract
	{
		private Transform _transform;

		public PositionReturnTransform(Transform transform)
		{
			_transform = transform;
		}

		/// <summary>
		/// Unity's overloaded != treats a destroyed Transform as null, so this becomes false once
		/// the Transform is destroyed.
		/// </summary>
		public override bool Valid => _transform != null;

		public override Vector3 Position => Valid ? _transform.position : Vector3.zero;

		public override void CleanUp()
		{
			_transform = null;
		}
	}
}
