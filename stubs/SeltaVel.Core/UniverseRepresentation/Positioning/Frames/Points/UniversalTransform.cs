// Replacement for the framework's UniversalTransform (a position in the universe, in double precision, and a rotation), written from its callers.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points
{
	public class UniversalTransform
	{
		public Vector3d UniversalPosition { get; set; }

		public Quaternion UniversalRotation { get; set; }

		public UniversalTransform()
		{
			UniversalRotation = Quaternion.identity;
		}

		public UniversalTransform(Vector3d universalPosition, Quaternion universalRotation)
		{
			UniversalPosition = universalPosition;
			UniversalRotation = universalRotation;
		}

		/// <summary>Height above sea level (the universe's y).</summary>
		public float GetAltitude()
		{
			return (float)UniversalPosition.y;
		}

		public override string ToString()
		{
			return UniversalPosition + " " + UniversalRotation;
		}
	}
}
