// Replacement for the framework's PointLineIntersections, written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Intersections
{
	public static class PointLineIntersections
	{
		/// <summary>The distance from the point to the nearest point of the segment from lineStart to lineEnd.</summary>
		public static float DistancePointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
		{
			Vector3 line = lineEnd - lineStart;
			float lengthSquared = line.sqrMagnitude;
			if (lengthSquared <= 0f)
			{
				return Vector3.Distance(point, lineStart);
			}
			float t = Mathf.Clamp01(Vector3.Dot(point - lineStart, line) / lengthSquared);
			return Vector3.Distance(point, lineStart + line * t);
		}
	}
}
