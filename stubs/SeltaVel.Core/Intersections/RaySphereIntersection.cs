// Replacement for the framework's RaySphereIntersection (where a ray enters and leaves a sphere), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Intersections
{
	public class RaySphereIntersection
	{
		/// <summary>Where the ray enters the sphere (its start when it starts inside).</summary>
		public Vector3 Point { get; private set; }

		/// <summary>Where the ray leaves the sphere.</summary>
		public Vector3 OutPoint { get; private set; }

		/// <summary>The distance along the ray to Point.</summary>
		public float Range { get; private set; }

		/// <summary>True when the ray from the origin along the direction meets the sphere within the range. drawDebug draws nothing here.</summary>
		public bool CheckIntersection(Vector3 centre, float radius, Vector3 origin, Vector3 direction, float range, bool drawDebug)
		{
			Vector3 d = direction.normalized;
			Vector3 toOrigin = origin - centre;
			float b = Vector3.Dot(toOrigin, d);
			float c = toOrigin.sqrMagnitude - radius * radius;
			float discriminant = b * b - c;
			if (discriminant < 0f)
			{
				return false;
			}
			float root = Mathf.Sqrt(discriminant);
			float enter = -b - root;
			float exit = -b + root;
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
			Point = origin + d * hit;
			OutPoint = origin + d * exit;
			return true;
		}
	}
}
