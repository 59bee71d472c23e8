// Replacement for the framework's Force (a force of a size, in a unit, along a direction), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Units
{
	public struct Force
	{
		/// <summary>A force of the size along the direction (a unit vector, such as a construct's forward).</summary>
		public Force(float size, ForceUnit unit, Vector3 direction)
		{
			Newtons = size;
			Unit = unit;
			Direction = direction;
		}

		public float Newtons { get; }

		public ForceUnit Unit { get; }

		public Vector3 Direction { get; }

		/// <summary>The force as a vector in newtons.</summary>
		public static implicit operator Vector3(Force force) => force.Direction * force.Newtons;
	}
}
