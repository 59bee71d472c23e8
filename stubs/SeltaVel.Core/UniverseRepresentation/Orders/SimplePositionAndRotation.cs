// Replacement for the framework's SimplePositionAndRotation, written from its callers.
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	/// <summary>
	/// A position and a rotation in the game world.
	/// </summary>
	public class SimplePositionAndRotation
	{
		public SimplePositionAndRotation(Vector3 position, Quaternion rotation)
		{
			Position = position;
			Rotation = rotation;
		}

		public Vector3 Position { get; set; }

		public Quaternion Rotation { get; set; }
	}
}
