// Replacement for the framework's PositionAndRotationReturnTransform (the position and rotation of a transform, while it exists), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Returns.PositionAndRotation
{
	public class PositionAndRotationReturnTransform : IPositionAndRotationReturn
	{
		Transform _transform;

		public PositionAndRotationReturnTransform(Transform transform)
		{
			_transform = transform;
		}

		public bool Valid => _transform != null;

		public Vector3 Position => Valid ? _transform.position : Vector3.zero;

		public Quaternion Rotation => Valid ? _transform.rotation : Quaternion.identity;

		public void CleanUp()
		{
			_transform = null;
		}
	}
}
