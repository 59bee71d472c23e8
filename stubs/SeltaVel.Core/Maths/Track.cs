// Replacement for the framework's Track (a point moving in a straight line), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Maths
{
	public struct Track
	{
		public Vector3 Position;

		public Vector3 Velocity;

		public Track(Vector3 position, Vector3 velocity)
		{
			Position = position;
			Velocity = velocity;
		}
	}
}
