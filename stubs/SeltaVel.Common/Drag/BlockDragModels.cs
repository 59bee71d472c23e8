// Replacement for the framework's BlockDragModels, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Drag
{
	/// <summary>
	/// The drag a block gives towards a direction of its construct, from the drag factors of its
	/// faces (in the block's own axes, positive and negative).
	/// </summary>
	public static class BlockDragModels
	{
		/// <summary>
		/// The direction is turned into the block's axes; each axis then adds the factor of the face
		/// it points at, weighted by how much of the direction lies along it.
		/// </summary>
		public static float CalcDrag(Vector3 dragFactorPos, Vector3 dragFactorNeg, Quaternion localRotation, Vector3 direction)
		{
			Vector3 local = Quaternion.Inverse(localRotation) * direction;
			float drag = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float part = local[axis];
				drag += Mathf.Abs(part) * (part >= 0f ? dragFactorPos[axis] : dragFactorNeg[axis]);
			}
			return drag;
		}
	}
}
