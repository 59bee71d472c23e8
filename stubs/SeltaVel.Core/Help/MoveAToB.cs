// Replacement for the framework's MoveAToB (steps a point toward another, or along a line), written from its callers.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public static class MoveAToB
	{
		/// <summary>
		/// The step from a toward b at the given speed over this frame's time step: speed times the step long, or
		/// the whole way to b when that is nearer. Add it to a to move.
		/// </summary>
		public static Vector3 MoveAToBAtSpeed(Vector3 a, Vector3 b, float speed)
		{
			Vector3 toB = b - a;
			float step = speed * Time.deltaTime;
			float distance = toB.magnitude;
			if (distance <= step)
			{
				return toB;
			}
			return toB * (step / distance);
		}

		public static Vector3d MoveAToBAtSpeed(Vector3d a, Vector3d b, float speed)
		{
			Vector3d toB = b - a;
			double step = speed * Time.deltaTime;
			double distance = toB.magnitude;
			if (distance <= step)
			{
				return toB;
			}
			return toB * (step / distance);
		}

		/// <summary>The step from a toward b at the given speed over this frame's time step, never past b.</summary>
		public static float MoveAToBAtSpeedLinear(float a, float b, float speed)
		{
			float step = speed * Time.deltaTime;
			float toB = b - a;
			if (Mathf.Abs(toB) <= step)
			{
				return toB;
			}
			return toB > 0f ? step : -step;
		}

		/// <summary>
		/// Puts the position onto the line from the origin along the rotation's forwards (the nearest point of it),
		/// and says whether it is now more than the given length down the line.
		/// </summary>
		public static bool MoveDownALine(Vector3 origin, Quaternion rotation, ref Vector3 position, float length)
		{
			Vector3 forwards = rotation * Vector3.forward;
			float along = Vector3.Dot(position - origin, forwards);
			position = origin + forwards * along;
			return along > length;
		}

		/// <summary>
		/// The point on the line from the origin along the orientation's forwards that lies the given distance
		/// further down the line than the position's nearest point on it.
		/// </summary>
		public static Vector3 NextPointOnLine(Vector3 origin, Quaternion orientation, Vector3 position, float distanceDown)
		{
			Vector3 forwards = orientation * Vector3.forward;
			float along = Vector3.Dot(position - origin, forwards);
			return origin + forwards * (along + distanceDown);
		}
	}
}
