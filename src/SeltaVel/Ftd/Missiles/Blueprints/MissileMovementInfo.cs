using SeltaVel.Ftd.Missiles.Components;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
	/// <summary>
	/// How a missile design moves: its drag, ballast, turning and the speeds it can reach, read
	/// from its blueprint's parts. The speed estimates solve the drag that MissilePhysics applies
	/// (forward drag grows with speed) for the speed at which it cancels the thrust.
	/// </summary>
	public class MissileMovementInfo
	{
		private readonly MissileBlueprint _blueprint;

		public MissileMovementInfo(MissileBlueprint blueprint)
		{
			_blueprint = blueprint;
		}

		public float MaxWaterSpeedEstimate => TerminalSpeed(_blueprint.ThrustWater, MissilePhysics.GetAirDensityModifier(-1f) * MissilePhysics.WaterDragModifier);

		public float MaxWaterTurnRateEstimate => TurnRate(-1f, MaxWaterSpeedEstimate);

		public float MaxTurnRateEstimate => TurnRate(0f, MaxSpeedEstimate(0f));

		/// <summary>
		/// Drag of the whole body: the sum of its parts' drag.
		/// </summary>
		public float Drag()
		{
			float drag = 0f;
			foreach (MissileComponent component in _blueprint.Components)
			{
				drag += component.Drag;
			}
			return drag;
		}

		public float AngularDrag()
		{
			float angularDrag = 0f;
			foreach (MissileComponent component in _blueprint.Components)
			{
				angularDrag += component.AngularDrag;
			}
			return angularDrag;
		}

		/// <summary>
		/// Sum of the ballast tanks' buoyancy settings; hasATank says whether there is any tank.
		/// </summary>
		public float GetBuoyancyModifier(out bool hasATank)
		{
			hasATank = false;
			float modifier = 0f;
			foreach (MissileComponent component in _blueprint.Components)
			{
				if (component is MissileBallastTank tank)
				{
					hasATank = true;
					modifier += tank.BuoyancyModifier;
				}
			}
			return modifier;
		}

		/// <summary>
		/// Depth below the surface the missile runs at: the deepest setting of its ballast tanks,
		/// 0 (no depth keeping) without one.
		/// </summary>
		public float GetRunDepth()
		{
			float depth = 0f;
			foreach (MissileComponent component in _blueprint.Components)
			{
				if (component is MissileBallastTank tank)
				{
					depth = Mathf.Max(depth, tank.FloatHeightDecrease);
				}
			}
			return depth;
		}

		/// <summary>
		/// Speed in air at which drag cancels the thruster at this altitude.
		/// </summary>
		public float MaxSpeedEstimate(float altitude)
		{
			return TerminalSpeed(_blueprint.Thrust, MissilePhysics.GetAirDensityModifier(altitude));
		}

		/// <summary>
		/// Turn rate in degrees per second at top speed at this altitude, with or without the
		/// turning thrusters.
		/// </summary>
		public float TurnRateEstimate(float altitude, bool withThrusters)
		{
			float speed = MaxSpeedEstimate(altitude);
			float turnRate = TurnRate(altitude, speed);
			if (withThrusters)
			{
				int count = _blueprint.Components.Count;
				for (int i = 0; i < count; i++)
				{
					if (_blueprint.Components[i] is MissileTurningThruster)
					{
						turnRate += TurnFactor(i, count) * MissileConstants.TurnThrusterStrength * TurnRatePerFactor(speed);
					}
				}
			}
			return turnRate;
		}

		/// <summary>
		/// Turn rate from the body and fins in degrees per second. Fins work with the air (or
		/// water) flowing past them, so their share grows with air density and speed; fins far
		/// from the middle of the body turn it more.
		/// </summary>
		public float TurnRate(float altitude, float velocityForward)
		{
			int count = _blueprint.Components.Count;
			float finFactor = 0f;
			for (int i = 0; i < count; i++)
			{
				if (_blueprint.Components[i] is MissileFins)
				{
					finFactor += TurnFactor(i, count);
				}
			}
			float density = (altitude < 0f) ? MissilePhysics.WaterDragModifier : MissilePhysics.GetAirDensityModifier(altitude) / MissilePhysics.GetAirDensityModifier(0f);
			return MissileConstants.BaseTurnRate + finFactor * MissileConstants.FinTurnStrength * density * TurnRatePerFactor(velocityForward);
		}

		/// <summary>
		/// Degrees per second that one unit of turn factor gives at this speed: a heavier and
		/// longer body turns slower, and a slow one has too little way on it to turn fully.
		/// </summary>
		public float TurnRatePerFactor(float velocityForward)
		{
			float speedFraction = Mathf.Clamp01(velocityForward / MissileConstants.FullTurnSpeed);
			return MissileConstants.BaseTurnRatePerFactor * speedFraction / Mathf.Max(_blueprint.Size.Scale, 0.01f);
		}

		/// <summary>
		/// The same factor the turning thrusters use: largest at the ends of the body, zero in
		/// the middle.
		/// </summary>
		private static float TurnFactor(int index, int count)
		{
			return Mathf.Abs(index - 0.5f * count) / count / count;
		}

		/// <summary>
		/// MissilePhysics sets drag to density * baseDrag * factor * v / 50, and the rigidbody loses
		/// drag * v per second, so thrust / mass = density * baseDrag * factor * v * v / 50.
		/// </summary>
		private float TerminalSpeed(float thrust, float dragFactor)
		{
			float resistance = _blueprint.Mass * Drag() * dragFactor;
			if (thrust <= 0f || resistance <= 0f)
			{
				return 0f;
			}
			return Mathf.Sqrt(50f * thrust / resistance);
		}
	}
}
