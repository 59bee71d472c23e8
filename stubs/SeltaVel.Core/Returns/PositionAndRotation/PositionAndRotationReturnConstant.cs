// Replacement for the framework's PositionAndRotationReturnConstant (a fixed position and rotation), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Returns.PositionAndRotation
{
	public class PositionAndRotationReturnConstant : IPositionAndRotationReturn
	{
		public PositionAndRotationReturnConstant(Vector3 position, Quaternion rotation)
		{
			Position = position;
			Rotation = rotation;
		}

		public bool Valid => true;

		public Vector3 Position { get; }

		public Quaternion Rotation { get; }

		public void CleanUp()
		{
		}
	}
}
