// Replacement for the framework's Angles (angle and rotation helpers), written from its callers.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public static class Angles
	{
		/// <summary>An angle in degrees brought into -180..180.</summary>
		public static float FixRot180To180(float angle)
		{
			angle %= 360f;
			if (angle > 180f)
			{
				angle -= 360f;
			}
			else if (angle < -180f)
			{
				angle += 360f;
			}
			return angle;
		}

		/// <summary>An angle in degrees brought into 0..360.</summary>
		public static float FixRot(float angle)
		{
			angle %= 360f;
			return angle < 0f ? angle + 360f : angle;
		}

		/// <summary>Keeps only the yaw (heading) of a rotation.</summary>
		public static Quaternion RemoveRollAndPitch(this Quaternion rotation)
		{
			return Quaternion.Euler(0f, rotation.eulerAngles.y, 0f);
		}

		/// <summary>Keeps the pitch and yaw of a rotation, levelling its roll.</summary>
		public static Quaternion RemoveRoll(Quaternion rotation)
		{
			Vector3 forward = rotation * Vector3.forward;
			return forward.sqrMagnitude > 0f ? Quaternion.LookRotation(forward, Vector3.up) : rotation;
		}

		/// <summary>The signed angle in degrees from one vector to another, both projected into the plane with the given normal.</summary>
		public static float SignedAngleInPlane(Vector3 from, Vector3 to, Vector3 normal)
		{
			Vector3 a = Vector3.ProjectOnPlane(from, normal);
			Vector3 b = Vector3.ProjectOnPlane(to, normal);
			return Vector3.SignedAngle(a, b, normal);
		}

		/// <summary>The horizontal angle in degrees from a forward direction to a direction (positive to the right).</summary>
		public static float Azimuth(Vector3 forward, Vector3 direction)
		{
			return SignedAngleInPlane(forward, direction, Vector3.up);
		}

		/// <summary>The elevation in degrees of a direction above the horizontal.</summary>
		public static float Eli(Vector3 direction)
		{
			float horizontal = new Vector2(direction.x, direction.z).magnitude;
			return Mathf.Atan2(direction.y, horizontal) * Mathf.Rad2Deg;
		}

		/// <summary>Roll, pitch and yaw (degrees, -180..180) of a direction's look rotation.</summary>
		public static Vector3 GetRollPitchYaw(Vector3 direction)
		{
			Vector3 e = Quaternion.LookRotation(direction).eulerAngles;
			return new Vector3(FixRot180To180(e.z), FixRot180To180(e.x), FixRot180To180(e.y));
		}

		/// <summary>Roll, pitch and yaw of a direction seen from a frame with the given rotation.</summary>
		public static Vector3 GetRollPitchYaw(Vector3 direction, Quaternion rotation)
		{
			return GetRollPitchYaw(Quaternion.Inverse(rotation) * direction);
		}

		/// <summary>Whether a direction lies in the forward quadrant (within 45 degrees either side) of a forward direction.</summary>
		public static bool Quadrant(Vector3 forward, Vector3 direction)
		{
			float azimuth = FixRot(Azimuth(forward, direction) + 45f);
			return azimuth < 90f;
		}

		public static Vector3 RotatePointAroundPivot(Vector3 pivot, Vector3 point, Quaternion rotation)
		{
			return pivot + rotation * (point - pivot);
		}

		public static Vector3 RotateAroundPoint(Vector3 centre, Quaternion rotation, Vector3 point)
		{
			return RotatePointAroundPivot(centre, point, rotation);
		}

		/// <summary>The point turned by the rotation about the centre, in double precision positions.</summary>
		public static Vector3d RotateAroundPoint(Vector3d centre, Quaternion rotation, Vector3d point)
		{
			return centre + rotation * (Vector3)(point - centre);
		}
	}
}
