// Replacement for the framework's PointsBetweenLines (closest points of lines, segments and moving points), written from its callers.
using System;
using UnityEngine;

namespace SeltaVel.Core.Maths
{
	public class PointsBetweenLines
	{
		/// <summary>The time of the closest approach found by the last ClosestApproachDistanceOfTwoTracks (may be negative).</summary>
		public double ClosestApproachTime { get; private set; }

		/// <summary>The distance between the two moving points at the time they are closest.</summary>
		public double ClosestApproachDistanceOfTwoTracks(Track a, Track b)
		{
			Vector3 relativePosition = b.Position - a.Position;
			Vector3 relativeVelocity = b.Velocity - a.Velocity;
			double speedSquared = relativeVelocity.sqrMagnitude;
			ClosestApproachTime = speedSquared <= 0.0 ? 0.0 : -Vector3.Dot(relativePosition, relativeVelocity) / speedSquared;
			Vector3 separation = relativePosition + relativeVelocity * (float)ClosestApproachTime;
			return separation.magnitude;
		}

		/// <summary>The shortest distance between the segment a0-a1 and the segment b0-b1.</summary>
		public static float SegmentToSegment(Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1)
		{
			Vector3 d1 = a1 - a0;
			Vector3 d2 = b1 - b0;
			Vector3 r = a0 - b0;
			float a = Vector3.Dot(d1, d1);
			float e = Vector3.Dot(d2, d2);
			float f = Vector3.Dot(d2, r);
			float s;
			float t;
			if (a <= float.Epsilon && e <= float.Epsilon)
			{
				return r.magnitude;
			}
			if (a <= float.Epsilon)
			{
				s = 0f;
				t = Mathf.Clamp01(f / e);
			}
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e <= float.Epsilon)
				{
					t = 0f;
					s = Mathf.Clamp01(-c / a);
				}
				else
				{
					float b = Vector3.Dot(d1, d2);
					float denominator = a * e - b * b;
					s = denominator != 0f ? Mathf.Clamp01((b * f - c * e) / denominator) : 0f;
					t = (b * s + f) / e;
					if (t < 0f)
					{
						t = 0f;
						s = Mathf.Clamp01(-c / a);
					}
					else if (t > 1f)
					{
						t = 1f;
						s = Mathf.Clamp01((b - c) / a);
					}
				}
			}
			return Vector3.Distance(a0 + d1 * s, b0 + d2 * t);
		}
	}
}
