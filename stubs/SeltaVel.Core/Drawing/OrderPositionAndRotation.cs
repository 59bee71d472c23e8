// Replacement for the framework's OrderPositionAndRotation (where an order drawn on a frame points to, and the facing it gives), written from its callers.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
	public class OrderPositionAndRotation
	{
		public OrderPositionAndRotation(Vector3 position, Quaternion rotation, Vector3d universePosition)
		{
			Position = position;
			Rotation = rotation;
			UniversePosition = universePosition;
		}

		/// <summary>The point in the frame's positions.</summary>
		public Vector3 Position { get; }

		public Quaternion Rotation { get; }

		public Vector3d UniversePosition { get; }
	}
}
