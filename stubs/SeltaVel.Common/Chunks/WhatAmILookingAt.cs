// Replacement for the framework's WhatAmILookingAt, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Chunks
{
	/// <summary>
	/// Finds the nearest of many things that lie along a line of sight. Each candidate position is
	/// tried; when it lies within the range and a narrow cone about the line, and nearer than the
	/// best so far, TryThis says so and OnTrue keeps the thing that stands there.
	/// </summary>
	public class WhatAmILookingAt<T> where T : class
	{
		public const float ConeAngle = 2f;

		private readonly Vector3 _start;
		private readonly Vector3 _direction;
		private readonly float _range;
		private float _bestDistance;
		private float _triedDistance;
		private T _best;

		public WhatAmILookingAt(Vector3 start, Vector3 direction, float range)
		{
			_start = start;
			_direction = direction.normalized;
			_range = range;
			_bestDistance = float.MaxValue;
		}

		public bool TryThis(Vector3 position)
		{
			Vector3 offset = position - _start;
			float distance = offset.magnitude;
			if (distance > _range || distance >= _bestDistance || distance <= 0f)
			{
				return false;
			}
			if (Vector3.Angle(_direction, offset) > ConeAngle)
			{
				return false;
			}
			_triedDistance = distance;
			return true;
		}

		/// <summary>Keeps the thing at the position last accepted by TryThis as the best so far.</summary>
		public void OnTrue(T thing)
		{
			_best = thing;
			_bestDistance = _triedDistance;
		}

		/// <summary>Hands back the nearest thing found; false when nothing was.</summary>
		public bool Done(ref T thing)
		{
			if (_best == null)
			{
				return false;
			}
			thing = _best;
			return true;
		}
	}
}
