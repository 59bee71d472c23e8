// Replacement for the framework's QuaternionSafe (rotation helpers that are safe to call from any thread), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Maths
{
	public static class QuaternionSafe
	{
		public static Quaternion AngleAxis(float angle, Vector3 axis) => Quaternion.AngleAxis(angle, axis);
		public static Quaternion Euler(float x, float y, float z) => Quaternion.Euler(x, y, z);
		public static Quaternion Inverse(Quaternion q) => Quaternion.Inverse(q);
		public static Quaternion LookRotation(Vector3 forward, Vector3 up) => Quaternion.LookRotation(forward, up);
	}
}
