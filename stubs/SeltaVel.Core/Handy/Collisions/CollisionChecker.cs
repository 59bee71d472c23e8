// Replacement for the framework's CollisionChecker (finds which moving boxes will meet soon, and when), written from its callers.
using System.Collections.Generic;
using SeltaVel.Ai.ConstructableSpecific;
using SeltaVel.Core.Geometry;
using UnityEngine;

namespace SeltaVel.Core.Handy.Collisions
{
	/// <summary>
	/// Each pair is checked as two boxes moving at their current velocities: the time they first overlap within
	/// LookAheadSeconds is the warning's time, and the direction is from the thing towards the other.
	/// </summary>
	public class CollisionChecker
	{
		/// <summary>How far ahead (seconds) meetings are looked for.</summary>
		public const float LookAheadSeconds = 10f;

		readonly CollisionWarningCollection _warnings;

		public CollisionChecker(CollisionWarningCollection warnings)
		{
			_warnings = warnings;
		}

		public void CheckAll(List<IMovingAabb> movingThings)
		{
			Dictionary<object, CollisionWarning> found = new Dictionary<object, CollisionWarning>();
			for (int i = 0; i < movingThings.Count; i++)
			{
				for (int j = i + 1; j < movingThings.Count; j++)
				{
					IMovingAabb a = movingThings[i];
					IMovingAabb b = movingThings[j];
					if (a == null || b == null || a.IsIgnoringCollisionsWith(b) || b.IsIgnoringCollisionsWith(a))
					{
						continue;
					}
					float time = TimeToMeet(a.AABB, a.Velocity, b.AABB, b.Velocity);
					if (time > LookAheadSeconds)
					{
						continue;
					}
					Vector3 direction = (b.AABB.center - a.AABB.center).normalized;
					Keep(found, a, time, direction);
					Keep(found, b, time, -direction);
				}
			}
			_warnings.SetAll(found);
		}

		static void Keep(Dictionary<object, CollisionWarning> found, IMovingAabb thing, float time, Vector3 direction)
		{
			CollisionWarning existing;
			if (!found.TryGetValue(thing, out existing) || time < existing.TimeToCollision)
			{
				found[thing] = new CollisionWarning { TimeToCollision = time, Direction = direction };
			}
		}

		/// <summary>The first time (from now) the boxes overlap, moving as they are; infinity when they never do.</summary>
		static float TimeToMeet(IAABB a, Vector3 velocityA, IAABB b, Vector3 velocityB)
		{
			Vector3 relative = velocityB - velocityA;
			float enter = 0f;
			float exit = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float gapLow = a.m[axis] - b.M[axis];
				float gapHigh = a.M[axis] - b.m[axis];
				float v = relative[axis];
				if (Mathf.Abs(v) < 1e-6f)
				{
					if (gapLow > 0f || gapHigh < 0f)
					{
						return float.PositiveInfinity;
					}
					continue;
				}
				float t1 = gapLow / v;
				float t2 = gapHigh / v;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				enter = Mathf.Max(enter, t1);
				exit = Mathf.Min(exit, t2);
				if (enter > exit)
				{
					return float.PositiveInfinity;
				}
			}
			return exit < 0f ? float.PositiveInfinity : enter;
		}
	}
}
