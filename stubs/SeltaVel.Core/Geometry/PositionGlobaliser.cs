// Replacement for the framework's PositionGlobaliser (puts a construct's local points into the world), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Geometry
{
	public class PositionGlobaliser
	{
		readonly Vector3 _position;
		readonly Quaternion _rotation;

		/// <summary>A globaliser for the pose of a construct.</summary>
		public PositionGlobaliser(Vector3 position, Quaternion rotation)
		{
			_position = position;
			_rotation = rotation;
		}

		/// <summary>The world height of the local point.</summary>
		public float GetAltitude(Vector3 localPosition)
		{
			return (_position + _rotation * localPosition).y;
		}

		public float GetAltitude(float x, float y, float z)
		{
			return GetAltitude(new Vector3(x, y, z));
		}
	}
}
