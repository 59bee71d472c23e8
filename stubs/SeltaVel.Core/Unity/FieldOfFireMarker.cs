// Replacement for the framework's FieldOfFireMarker (the marker that shows a weapon's field of fire; the stand-in draws nothing and keeps what it is given), written from its callers.
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	public class FieldOfFireMarker : MonoBehaviour, IFieldOfFireMarker
	{
		float _size = 1f;

		public IRotationReturn RotationReturn { get; private set; }

		public IPositionReturn PositionReturn { get; private set; }

		public float MinAzimuth { get; private set; }

		public float MaxAzimuth { get; private set; }

		public float MinElevation { get; private set; }

		public float MaxElevation { get; private set; }

		public bool FlipAzimuth { get; private set; }

		public void SetMarker(IRotationReturn rotation, IPositionReturn position, float minAzimuth, float maxAzimuth, float minElevation, float maxElevation, bool flipAzimuth)
		{
			RotationReturn = rotation;
			PositionReturn = position;
			MinAzimuth = minAzimuth;
			MaxAzimuth = maxAzimuth;
			MinElevation = minElevation;
			MaxElevation = maxElevation;
			FlipAzimuth = flipAzimuth;
		}

		public float GetSize()
		{
			return _size;
		}

		public void SetSize(float size)
		{
			_size = size;
		}
	}
}
