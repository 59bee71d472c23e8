// Replacement for the framework's RayCuboidIntersection (where a ray first enters a box, the box turned and placed in the world), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Intersections
{
	public class RayCuboidIntersection
	{
		/// <summary>Where the ray enters the box, in the box's own space.</summary>
		public Vector3 Point { get; private set; }

		/// <summary>The outward normal of the face the ray enters by, in the box's own space.</summary>
		public Vector3 LocalNormal { get; private set; }

		/// <summary>The ray's direction in the box's own space.</summary>
		public Vector3 LocalDir { get; private set; }

		/// <summary>The distance along the ray to where it enters the box.</summary>
		public float Range { get; private set; }

		/// <summary>
		/// True when the ray from the origin along the direction enters the box (corners min and max in its own space, placed at
		/// the position with the rotation) within the range. A ray starting inside the box hits at its start. drawDebug draws
		/// nothing here.
		/// </summary>
		public bool CheckIntersection(Vector3 min, Vector3 max, Vector3 position, Quaternion rotation, Vector3 origin, Vector3 direction, float range, bool drawDebug)
		{
			Quaternion inverse = Quaternion.Inverse(rotation);
			Vector3 localOrigin = inverse * (origin - position);
			Vector3 localDirection = inverse * direction.normalized;
			LocalDir = localDirection;
			return Check(min, max, localOrigin, localDirection, range);
		}

		/// <summary>As CheckIntersection for a box lying along the world's axes, in world positions.</summary>
		public bool CheckAligned(Vector3 min, Vector3 max, Vector3 origin, Vector3 direction, float range)
		{
			Vector3 normalised = direction.normalized;
			LocalDir = normalised;
			return Check(min, max, origin, normalised, range);
		}

		bool Check(Vector3 min, Vector3 max, Vector3 origin, Vector3 direction, float range)
		{
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			Vector3 normal = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = origin[axis];
				float d = direction[axis];
				if (Mathf.Abs(d) < 1e-9f)
				{
					if (o < min[axis] || o > max[axis])
					{
						return false;
					}
					continue;
				}
				float t1 = (min[axis] - o) / d;
				float t2 = (max[axis] - o) / d;
				Vector3 faceNormal = Vector3.zero;
				faceNormal[axis] = -1f;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
					faceNormal[axis] = 1f;
				}
				if (t1 > enter)
				{
					enter = t1;
					normal = faceNormal;
				}
				exit = Mathf.Min(exit, t2);
				if (enter > exit)
				{
					return false;
				}
			}
			if (exit < 0f)
			{
				return false;
			}
			float hit = Mathf.Max(0f, enter);
			if (hit > range)
			{
				return false;
			}
			Range = hit;
			Point = origin + direction * hit;
			LocalNormal = enter >= 0f ? normal : -direction;
			return true;
		}
	}
}
