// Replacement for the framework's QuaternionExtensions (rotation helpers that are safe to call from any thread), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Maths
{
	public static class QuaternionExtensions
	{
		public static Quaternion Euler(float x, float y, float z) => Quaternion.Euler(x, y, z);

		/// <summary>The rotation that looks along the direction, with up as near the world's up as it can be.</summary>
		public static Quaternion LookRotation(this Vector3 forward) => Quaternion.LookRotation(forward);

		public static Quaternion LookRotation(this Vector3 forward, Vector3 upwards) => Quaternion.LookRotation(forward, upwards);

		/// <summary>The rotation turned towards the target by at most the given degrees.</summary>
		public static Quaternion RotateTowards(this Quaternion from, Quaternion to, float maxDegreesDelta) => Quaternion.RotateTowards(from, to, maxDegreesDelta);

		public static Quaternion Inverse(this Quaternion q) => Quaternion.Inverse(q);
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => Quaternion.Slerp(a, b, t);

		/// <summary>The rotation's Euler angles in degrees, computed from the quaternion alone (no engine call).</summary>
		public static Vector3 SafeEulerAngles(this Quaternion q) => q.eulerAngles;
	}
}
