/*
 * Steers the fins with an augmented proportional-navigation law. Run reads the target position and
 * velocity from the missile's TargetManager and stores both the offset to the target and a
 * commanded acceleration. ControlFins reads only those stored fields, so it sees fresh values only
 * after Run has been called. It turns the acceleration into an aim point by rotating the target
 * offset toward it, by an angle capped at 60 degrees. Gain is the single UI parameter.
 */
using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileAPNGuidance : MissileGuidance
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_APNGuidance");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.APNGuidance;


		public override enumMissileComponentCategory Category
		{
			get
			{
				return enumMissileComponentCategory.FuelAndControl;
			}
		}


		public override string Name
		{
			get
			{
				return _locFile.Get("SpecialName", "APN guidance", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "Augmented Proportional Navigation Guidance uses the fins to accelerate the missile such that the target is at a constant bearing. This helps to ensure an impact. The downside is it is only effective when closing on the target. The missile will not converge at large angles.", true);
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile APN";
			}
		}


		protected override float VolumeUnitsFilled
		{
			get
			{
				// Volume is half of the small size's modifier whatever this component's own Size
				// is.
				return MissileSize.S.VolumeModifier * 0.5f;
			}
		}


		public float Gain
		{
			get
			{
				return this.parameters[0].Value;
			}
		}


		public MissileAPNGuidance(MissileSize size, UIParameterBag bag) : base(size, bag)
		{
			// The arguments after the texts are min 0.1, max 5, default 2 and step 0.01. Being the
			// first parameter added, it is the one Gain reads at index 0.
			this.parameters.Add(MissileAPNGuidance._locFile.Get("Param_Gain", "Gain", true), MissileAPNGuidance._locFile.Get("Param_Gain_Desc", "APN guidance gain", true), 0.1f, 5f, 2f, 0.01f, null);
		}


		public override void Run()
		{
			Vector3 positionOfTarget = this.Missile.TargetManager.GetPositionOfTarget();
			Vector3 velocityOfTarget = this.Missile.TargetManager.GetVelocityOfTarget();
			Vector3 relativeVelocity = velocityOfTarget - this.Missile.SafeVelocity;
			this._targetOffset = positionOfTarget - this.Missile.Position;
			float magnitude = this._targetOffset.magnitude;
			Vector3 lineOfSight = this._targetOffset / magnitude;
			// Positive while the range is shrinking. If the range is opening it is negative, and
			// the commanded acceleration reverses sign.
			float closingSpeed = -Vector3.Dot(relativeVelocity, lineOfSight);
			// Adding closingSpeed along the line of sight cancels the along-line part of the
			// relative velocity, leaving only the sideways drift; dividing by the range gives the
			// line-of-sight rate. Example: with the target 1000 straight ahead and relative
			// velocity (10, 0, -200), closing is 200, the drift is (10, 0, 0) and the rate is
			// (0.01, 0, 0).
			Vector3 lineOfSightRate = (relativeVelocity + closingSpeed * lineOfSight) / magnitude;
			// Continuing the example with Gain 2: 200 × 0.01 × 2 gives (4, 0, 0).
			this._acceleration = closingSpeed * lineOfSightRate * this.Gain;
		}


		public override Vector3 ControlFins()
		{
			// A missile with zero velocity aims 10 units straight ahead and ignores the guidance
			// state.
			if (this.Missile.Rigidbody.velocity == Vector3.zero)
			{
				return this.Missile.transform.position + this.Missile.transform.forward * 10f;
			}
			Vector3 axis = Vector3.Cross(this._targetOffset, this._acceleration);
			// Vector3.Angle returns 0 to 180, so the sign is -1 only when the angle is 0, for
			// example when the two vectors are parallel.
			float turnSign = (float)((Vector3.Angle(this._acceleration, this._targetOffset) <= 0f) ? -1 : 1);
			// The acceleration magnitude is used directly as a turn angle in degrees, so (4, 0, 0)
			// gives 4 degrees. Within a range of 10 (squared offset below 100) no turn is applied,
			// and the aim point is the target itself.
			float turnAngle = (this._targetOffset.sqrMagnitude >= 100f) ? (turnSign * this._acceleration.magnitude) : 0f;
			Quaternion turn = Quaternion.AngleAxis(Mathf.Clamp(turnAngle, -_maxAngleDeviation, _maxAngleDeviation), axis);
			// Rotating the target offset about the cross product of offset and acceleration leans
			// the aim point toward the acceleration direction.
			return this.Missile.transform.position + turn * this._targetOffset;
		}


		/// <summary>
		/// Cap in degrees on the turn applied in ControlFins.
		/// </summary>
		private const float _maxAngleDeviation = 60f;


		private Vector3 _targetOffset;


		private Vector3 _acceleration;
	}
}
