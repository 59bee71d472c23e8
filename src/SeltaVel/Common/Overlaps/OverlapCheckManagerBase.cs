using SeltaVel.Blocks.Weapons;
using SeltaVel.Ftd.Constructs;
using UnityEngine;

namespace SeltaVel.Common.Overlaps
{
	/// <summary>
	/// Turns an object towards a wanted world direction at a limited speed. Its angles are kept as
	/// an azimuth (about the vertical axis) and an elevation (about the sideways axis, positive
	/// downwards), both measured from the object's initial local rotation. Each step the move is
	/// tried first in both angles, then in each on its own; a move that would overlap the parent is
	/// not made. A client follows the server without checking for overlaps.
	/// </summary>
	public abstract class OverlapCheckManagerBase<T> : IOverlapCheckManager<T> where T : AllConstruct
	{
		private readonly AxesCount _axes;

		private readonly Quaternion _initialLocalRotation;

		protected OverlapCheckManagerBase(AxesCount axes, Quaternion initialLocalRotation)
		{
			_axes = axes;
			_initialLocalRotation = initialLocalRotation;
		}

		public bool IsClient { get; set; }

		public bool ResetNeeded { get; set; }

		public float SpeedInDegreesPerSecond { get; set; } = 100f;

		public float CurrentAzimuth { get; private set; }

		public float CurrentElevation { get; private set; }

		public void RunDesiredWorldDirection(Vector3 desiredWorldDirection, T objectTransform, T parentTransform, WeaponFiringArc arc, float deltaTime)
		{
			if (ResetNeeded)
			{
				ResetNeeded = false;
				CurrentAzimuth = 0f;
				CurrentElevation = 0f;
			}
			if (desiredWorldDirection == Vector3.zero)
			{
				return;
			}
			Vector3 local = Quaternion.Inverse(parentTransform.SafeRotation * _initialLocalRotation) * desiredWorldDirection.normalized;
			float targetAzimuth = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
			float targetElevation = -Mathf.Asin(Mathf.Clamp(local.y, -1f, 1f)) * Mathf.Rad2Deg;
			switch (_axes)
			{
				case AxesCount.OneAxis:
					targetElevation = 0f;
					break;
				case AxesCount.PitchOnly:
					targetAzimuth = 0f;
					break;
			}
			float maxStep = SpeedInDegreesPerSecond * deltaTime;
			float azimuth = CurrentAzimuth + Mathf.Clamp(Mathf.DeltaAngle(CurrentAzimuth, targetAzimuth), -maxStep, maxStep);
			float elevation = Mathf.MoveTowards(CurrentElevation, targetElevation, maxStep);
			if (TryMove(azimuth, elevation, objectTransform, parentTransform))
			{
				return;
			}
			if (TryMove(azimuth, CurrentElevation, objectTransform, parentTransform))
			{
				return;
			}
			TryMove(CurrentAzimuth, elevation, objectTransform, parentTransform);
		}

		/// <summary>
		/// Sets the angles; subclasses also turn the object.
		/// </summary>
		public virtual void DoTheMove(float azimuth, float elevation, Quaternion directionAsQuaternion, T objectTransform)
		{
			CurrentAzimuth = azimuth;
			CurrentElevation = elevation;
		}

		/// <summary>
		/// Whether the object could take the given local rotation without overlapping the parent.
		/// </summary>
		protected abstract bool DoComparison(T objectTransform, T parentTransform, Quaternion directionAsQuaternion);

		private bool TryMove(float azimuth, float elevation, T objectTransform, T parentTransform)
		{
			if (Mathf.Approximately(azimuth, CurrentAzimuth) && Mathf.Approximately(elevation, CurrentElevation))
			{
				return false;
			}
			Quaternion rotation = _initialLocalRotation * Quaternion.Euler(elevation, azimuth, 0f);
			if (!IsClient && !DoComparison(objectTransform, parentTransform, rotation))
			{
				return false;
			}
			DoTheMove(azimuth, elevation, rotation, objectTransform);
			return true;
		}
	}
}
