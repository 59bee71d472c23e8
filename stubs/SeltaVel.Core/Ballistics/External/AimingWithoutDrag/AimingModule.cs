// Replacement for the framework's AimingModule (drag-free firing solutions against moving targets), written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Ballistics.External.AimingWithoutDrag
{
	/// <summary>
	/// Works out the direction to fire a projectile of a given speed from a moving fire post so that, with no drag and
	/// (when UseGravity) under the world's gravity, it meets a target moving in a straight line. There are up to two
	/// solutions, the low arc (the earlier meeting) and the high arc (the later one).
	/// </summary>
	public class AimingModule
	{
		const int Samples = 256;

		const int BisectionSteps = 40;

		readonly List<float> _meetingTimes = new List<float>();

		float _gravity;

		public Vector3 TargetPosition { get; set; }

		public Vector3 TargetVelocity { get; set; }

		public Vector3 FirePostPosition { get; set; }

		public Vector3 FirePostVelocity { get; set; }

		/// <summary>The projectile's speed relative to the fire post.</summary>
		public float ProjectileVelocity { get; set; }

		public bool UseGravity { get; set; } = true;

		/// <summary>The unit direction of the last solution (zero when there was none).</summary>
		public Vector3 DirectionSolved { get; private set; }

		/// <summary>Where the target is met in the last solution.</summary>
		public Vector3 TargetPositionSolved { get; private set; }

		/// <summary>The flight time of the last solution, in seconds.</summary>
		public float FlightTimeSolved { get; private set; }

		/// <summary>
		/// The unit direction to fire in for the low or the high arc, or Vector3.zero when there is no solution (out of
		/// range). With solveFromScratch false the meeting times found by the last call are used again (the other arc
		/// of the same target).
		/// </summary>
		public Vector3 CalculateAimDirection(IGravity gravity, bool solveFromScratch, bool lowArc)
		{
			if (solveFromScratch || _meetingTimes.Count == 0)
			{
				_gravity = 0f;
				if (UseGravity && gravity != null)
				{
					float altitude = (FirePostPosition.y + TargetPosition.y) * 0.5f;
					_gravity = Mathf.Abs((float)gravity.GetGravityForAltitude(altitude).MetersPerSecondSquared);
				}
				FindMeetingTimes();
			}
			if (_meetingTimes.Count == 0 || ProjectileVelocity <= 0f)
			{
				DirectionSolved = Vector3.zero;
				return Vector3.zero;
			}
			float time = lowArc ? _meetingTimes[0] : _meetingTimes[_meetingTimes.Count - 1];
			Vector3 needed = Displacement(time);
			DirectionSolved = needed.normalized;
			TargetPositionSolved = TargetPosition + TargetVelocity * time;
			FlightTimeSolved = time;
			return DirectionSolved;
		}

		/// <summary>Straight at the target, as for a projectile that arrives at once.</summary>
		public Vector3 CalculateAimDirectionInfiniteVelocity()
		{
			DirectionSolved = (TargetPosition - FirePostPosition).normalized;
			TargetPositionSolved = TargetPosition;
			FlightTimeSolved = 0f;
			return DirectionSolved;
		}

		/// <summary>What the projectile's own velocity must carry it through, relative to the fire post, to meet the target at the time.</summary>
		Vector3 Displacement(float time)
		{
			Vector3 relativePosition = TargetPosition - FirePostPosition;
			Vector3 relativeVelocity = TargetVelocity - FirePostVelocity;
			// Gravity pulls the projectile down by g t^2 / 2, which the aim makes up for by aiming that much higher.
			return relativePosition + relativeVelocity * time + new Vector3(0f, 0.5f * _gravity * time * time, 0f);
		}

		/// <summary>Positive when the projectile cannot yet reach the meeting point by the time, negative when it can.</summary>
		float Miss(float time)
		{
			return Displacement(time).sqrMagnitude - ProjectileVelocity * ProjectileVelocity * time * time;
		}

		/// <summary>The positive times at which the projectile can meet the target, earliest first.</summary>
		void FindMeetingTimes()
		{
			_meetingTimes.Clear();
			if (ProjectileVelocity <= 0f)
			{
				return;
			}
			Vector3 relativePosition = TargetPosition - FirePostPosition;
			Vector3 relativeVelocity = TargetVelocity - FirePostVelocity;
			float speed = ProjectileVelocity;
			float longest;
			if (_gravity > 0f)
			{
				// Every meeting time of the quartic lies below 1 + the largest ratio of a lower coefficient to the top one.
				float top = 0.25f * _gravity * _gravity;
				float c3 = Mathf.Abs(_gravity * relativeVelocity.y);
				float c2 = Mathf.Abs(relativeVelocity.sqrMagnitude + _gravity * relativePosition.y - speed * speed);
				float c1 = Mathf.Abs(2f * Vector3.Dot(relativePosition, relativeVelocity));
				float c0 = relativePosition.sqrMagnitude;
				longest = 1f + Mathf.Max(Mathf.Max(c3, c2), Mathf.Max(c1, c0)) / top;
			}
			else
			{
				// Without gravity it is a quadratic; a target that outruns the projectile is met at most at the later root.
				float a = relativeVelocity.sqrMagnitude - speed * speed;
				float b = 2f * Vector3.Dot(relativePosition, relativeVelocity);
				float c = relativePosition.sqrMagnitude;
				if (Mathf.Abs(a) < 1E-06f)
				{
					if (b < 0f)
					{
						_meetingTimes.Add(-c / b);
					}
					return;
				}
				float discriminant = b * b - 4f * a * c;
				if (discriminant < 0f)
				{
					return;
				}
				float root = Mathf.Sqrt(discriminant);
				float t1 = (-b - root) / (2f * a);
				float t2 = (-b + root) / (2f * a);
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > 0f)
				{
					_meetingTimes.Add(t1);
				}
				if (t2 > 0f)
				{
					_meetingTimes.Add(t2);
				}
				return;
			}
			float previousTime = 0f;
			float previousMiss = Miss(0f);
			// The bound is loose (tens of thousands of seconds for a target a kilometre off), so the samples crowd towards
			// the start, where the meetings of a real shot lie, instead of stepping over both of them at once.
			for (int i = 1; i <= Samples; i++)
			{
				float fraction = (float)i / Samples;
				float time = longest * fraction * fraction * fraction * fraction;
				float miss = Miss(time);
				if (Math.Sign(miss) != Math.Sign(previousMiss) && previousMiss != 0f)
				{
					_meetingTimes.Add(Bisect(previousTime, time, previousMiss));
				}
				previousTime = time;
				previousMiss = miss;
			}
		}

		float Bisect(float low, float high, float missAtLow)
		{
			for (int i = 0; i < BisectionSteps; i++)
			{
				float middle = (low + high) * 0.5f;
				float miss = Miss(middle);
				if (Math.Sign(miss) == Math.Sign(missAtLow))
				{
					low = middle;
					missAtLow = miss;
				}
				else
				{
					high = middle;
				}
			}
			return (low + high) * 0.5f;
		}
	}
}
