// Replacement for the framework's PosRot (a position in a frame with the rotation held there), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public struct PosRot
	{
		public Vector3 Position;

		public Quaternion Rotation;

		public PosRot(Vector3 position, Quaternion rotation)
		{
			Position = position;
			Rotation = rotation;
		}

		public static explicit operator PosRot(Vector3 position)
		{
			return new PosRot(position, Quaternion.identity);
		}

		public static explicit operator Vector3(PosRot posRot)
		{
			return posRot.Position;
		}
	}
}
