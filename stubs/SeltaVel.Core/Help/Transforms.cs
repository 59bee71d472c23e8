// Replacement for the framework's Transforms (moving positions and rotations between local and global spaces), written from its callers.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public static class Transforms
	{
		public static Vector3 LocalToGlobal(this Vector3 local, Vector3 position, Quaternion rotation)
		{
			return position + rotation * local;
		}

		public static Vector3d LocalToGlobal(this Vector3 local, Vector3d position, Quaternion rotation)
		{
			return position + rotation * local;
		}

		public static Vector3d LocalToGlobal(this Vector3d local, Vector3d position, Quaternion rotation)
		{
			return position + rotation * (Vector3)local;
		}

		public static Vector3 GlobalToLocal(this Vector3 global, Vector3 position, Quaternion rotation)
		{
			return Quaternion.Inverse(rotation) * (global - position);
		}

		public static Vector3 GlobalToLocal(this Vector3d global, Vector3d position, Quaternion rotation)
		{
			return Quaternion.Inverse(rotation) * (Vector3)(global - position);
		}

		public static Quaternion LocalRotationToGlobalRotation(this Quaternion local, Quaternion rotation)
		{
			return rotation * local;
		}

		public static Quaternion GlobalRotationToLocalRotation(this Quaternion global, Quaternion rotation)
		{
			return Quaternion.Inverse(rotation) * global;
		}

		public static Vector3 LocalDirectionToGlobalDirection(this Vector3 local, Quaternion rotation)
		{
			return rotation * local;
		}

		public static Vector3 GlobalDirectionToLocalDirection(this Vector3 global, Quaternion rotation)
		{
			return Quaternion.Inverse(rotation) * global;
		}
	}
}
