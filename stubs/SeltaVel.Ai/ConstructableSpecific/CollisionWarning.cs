// Replacement for the framework's CollisionWarning, written from its callers.
using UnityEngine;

namespace SeltaVel.Ai.ConstructableSpecific
{
	/// <summary>
	/// A warning that a construct is about to hit something: when, and from which way.
	/// </summary>
	public class CollisionWarning
	{
		public float TimeToCollision { get; set; } = float.PositiveInfinity;

		public Vector3 Direction { get; set; }

		public bool IsWarning
		{
			get
			{
				return !float.IsInfinity(TimeToCollision);
			}
		}
	}
}
