// Replacement for the framework's CamDistance, written from its callers.
using System;
using SeltaVel.Common.CarriedObjects;
using UnityEngine;

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// How far a construct is from a camera, and the level of detail it should be drawn with at
	/// that distance.
	/// </summary>
	public class CamDistance
	{
		public const float StandardDistance = 300f;
		public const float LowDistance = 1200f;
		public const float OuterDistance = 4000f;

		private readonly Func<object> _camera;

		public CamDistance(Func<object> camera)
		{
			_camera = camera;
		}

		public float Distance { get; private set; }

		public LevelOfDetail CurrentLevelOfDetail { get; private set; } = LevelOfDetail.High;

		/// <summary>
		/// The distance as a fraction of the distance at which the construct is drawn with low detail.
		/// </summary>
		public float GetMetric()
		{
			return Distance / LowDistance;
		}

		/// <summary>
		/// Measures the distance from the camera to the middle of the given bounds and sets the level
		/// of detail; true when the level of detail changed.
		/// </summary>
		public bool Update(object bounds)
		{
			Vector3 centre;
			if (bounds is Bounds)
			{
				centre = ((Bounds)bounds).center;
			}
			else if (bounds is Vector3)
			{
				centre = (Vector3)bounds;
			}
			else
			{
				return false;
			}
			Vector3? cameraPosition = GetCameraPosition();
			if (!cameraPosition.HasValue)
			{
				return false;
			}
			return SetDistance(Vector3.Distance(cameraPosition.Value, centre));
		}

		public bool SetDistance(float distance)
		{
			Distance = distance;
			LevelOfDetail before = CurrentLevelOfDetail;
			if (distance < StandardDistance)
			{
				CurrentLevelOfDetail = LevelOfDetail.High;
			}
			else if (distance < LowDistance)
			{
				CurrentLevelOfDetail = LevelOfDetail.Standard;
			}
			else if (distance < OuterDistance)
			{
				CurrentLevelOfDetail = LevelOfDetail.Low;
			}
			else
			{
				CurrentLevelOfDetail = LevelOfDetail.Outer;
			}
			return before != CurrentLevelOfDetail;
		}

		private Vector3? GetCameraPosition()
		{
			object camera = _camera != null ? _camera() : null;
			Component component = camera as Component;
			if (component != null)
			{
				return component.transform.position;
			}
			Camera main = Camera.main;
			return main != null ? main.transform.position : (Vector3?)null;
		}
	}
}
