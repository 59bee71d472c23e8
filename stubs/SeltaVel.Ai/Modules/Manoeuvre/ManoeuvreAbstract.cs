// Replacement for the framework's ManoeuvreAbstract, written from its callers.
using System.Text;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Manoeuvre
{
	/// <summary>
	/// An AI routine that steers its platform to the point the behaviour chose.
	/// </summary>
	public abstract class ManoeuvreAbstract : AiBaseAbstract, IManoeuvre
	{
		public bool MovementDisabled { get; private set; }

		public SteerPoint LastSteerPoint { get; private set; }

		/// <summary>
		/// What the manoeuvre last reported about what it is doing.
		/// </summary>
		public StringBuilder Messenger { get; } = new StringBuilder();

		public override AiRoutineType RoutineType
		{
			get
			{
				return AiRoutineType.ShipMovement;
			}
		}

		bool IManoeuvre.IsUsingVelocityInsteadOfForward
		{
			get { return UsesVelocityInsteadOfForward; }
		}

		/// <summary>
		/// Whether the platform's velocity rather than its forward direction says where it is heading.
		/// </summary>
		protected virtual bool UsesVelocityInsteadOfForward
		{
			get { return false; }
		}

		protected abstract void SteerHere(SteerPoint point);

		public void GoHere(SteerPoint point)
		{
			if (C == null || MovementDisabled)
			{
				return;
			}
			point.OurPos = C.CentreOfMass;
			Vector3 toGoal = point.GamePos - point.OurPos;
			Vector3 forward = C.Forward;
			point.Azimuth = Vector3.SignedAngle(new Vector3(forward.x, 0f, forward.z), new Vector3(toGoal.x, 0f, toGoal.z), Vector3.up);
			Vector3 flatToGoal = new Vector3(toGoal.x, 0f, toGoal.z);
			point.ElevationForAltitudeComponentOnly = Mathf.Atan2(toGoal.y, Mathf.Max(flatToGoal.magnitude, 0.001f)) * Mathf.Rad2Deg;
			point.PlatformPitchAngle = Mathf.Asin(Mathf.Clamp(forward.normalized.y, -1f, 1f)) * Mathf.Rad2Deg;
			point.Elevation = point.ElevationForAltitudeComponentOnly - point.PlatformPitchAngle;
			Vector3 right = C.SafeRotation * Vector3.right;
			point.PlatformRollAngle = Mathf.Asin(Mathf.Clamp(right.y, -1f, 1f)) * Mathf.Rad2Deg;
			LastSteerPoint = point;
			Messenger.Length = 0;
			Messenger.AppendFormat("Steering for a point {0:0}m away, {1:0} degrees off the bow", toGoal.magnitude, point.Azimuth);
			SteerHere(point);
		}

		public void DisableMovement()
		{
			MovementDisabled = true;
			OnMovementDisabled();
		}

		public virtual void OnMovementDisabled()
		{
		}
	}
}
