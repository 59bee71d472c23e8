/*
 * A fuel-burning turn assist that the steering code queries through GetTurnBonus. That method
 * first checks an activation delay and a fuel budget. It then applies hysteresis on the angle
 * error: firing starts only above twice Inaccuracy and continues until the error drops below
 * Inaccuracy. While firing, it burns fuel, shows and aims a side jet effect, and returns a bonus
 * scaled by how far this component sits from the missile's middle. AffectMissileFlowDown creates
 * the effect; HandleParticles, AdjustJetTransform and DestroyParticles skip it while it is null.
 */
using System;
using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Particles;
using SeltaVel.Effects;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;


namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileTurningThruster : MissileComponent
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_TurningThruster");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.TurningThruster;


		protected static float Inaccuracy = MissileConstants.TurnThrusterInacc;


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
				return _locFile.Get("SpecialName", "Turning thruster", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "Turns faster than fins and doesn't lose efficiency in space, but costs fuel and is less precise. Can only bring the missile within ~2.5-5° of the target rotation", true);
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile lua receiver";
			}
		}


		public override float HealthModifier
		{
			get
			{
				return 0.2f;
			}
		}


		public float FuelPerSec
		{
			get;
		}


		public float MaxFuelPercentage
		{
			get
			{
				return this.parameters[1].Value;
			}
		}


		protected float StartDelay
		{
			get
			{
				return this.parameters[0].Value;
			}
		}


		/// <summary>
		/// Start threshold for firing: twice the stop angle that TargetAngle takes while firing.
		/// </summary>
		protected float InitAngleThreshold
		{
			get
			{
				return MissileTurningThruster.Inaccuracy * 2f;
			}
		}


		public MissileTurningThruster(MissileSize size, UIParameterBag bag) : base(size, bag)
		{
			// Fixed at construction as the base use scaled by the size's efficiency modifier.
			this.FuelPerSec = MissileConstants.TurnThrusterFuelUse * size.EfficiencyModifier;
			this.FuelUsed = 0f;
			this.TargetAngle = 0f;
			// The activation delay is added first, so StartDelay reads index 0: 0 to 10 s, default
			// 1, step 0.1.
			this.parameters.Add(MissileTurningThruster._locFile.Get("Param_ActDelay", "Activation delay", true), MissileTurningThruster._locFile.Get("Param_ActDelay_Desc", "Turning thruster won't be used until this much time has passed after launch", true), 0f, 10f, 1f, 0.1f, MissileTurningThruster._locFile.Get("Param_ActDelay_Format", "{0}s", true));
			// Index 1, read by MaxFuelPercentage: 0 to 100 percent, default 20, step 1.
			this.parameters.Add(MissileTurningThruster._locFile.Get("Param_MaxFuelUsed", "Max fuel percentage used", true), MissileTurningThruster._locFile.Get("Param_MaxFuelUsed_Desc", "Amount of fuel the turning thruster can use", true), 0f, 100f, 20f, 1f, MissileTurningThruster._locFile.Get("Param_MaxFuelUsed_Format", "{0}%", true));
		}


		public float GetTurnBonus(float angleDiff, Vector3 aimPoint)
		{
			// The budget is a percentage of the fuel remaining now, which this method itself
			// lowers. With 100 fuel, 20 percent and nothing else burning, firing stops once
			// FuelUsed exceeds 0.2 × (100 − FuelUsed), that is, at about 16.7.
			if (this.Missile.FlightTime < this.StartDelay || this.FuelUsed > this.Missile.Fuel * 0.01f * this.MaxFuelPercentage)
			{
				this.HandleParticles(false);
				return 0f;
			}
			else if ((this.TargetAngle == 0f && angleDiff < this.InitAngleThreshold) || angleDiff < this.TargetAngle || this.IsUnderWater)
			{
				this.TargetAngle = 0f;
				this.HandleParticles(false);
				return 0f;
			}
			else
			{
				// Moving from idle to firing sets the stop angle to Inaccuracy, which is half the
				// start threshold.
				if (this.TargetAngle == 0f && angleDiff > this.InitAngleThreshold)
				{
					this.TargetAngle = MissileTurningThruster.Inaccuracy;
					this.HandleParticles(true);
				}
				// The burn is per physics step. With a 0.02 s fixed step, 50 calls burn one
				// FuelPerSec. Missile fuel is then floored at zero.
				float fuelBurnt = this.FuelPerSec * Time.fixedDeltaTime;
				this.FuelUsed += fuelBurnt;
				this.Missile.Fuel -= fuelBurnt;
				if (this.Missile.Fuel < 0f)
					this.Missile.Fuel = 0f;
				this.HandleParticles(true);
				this.AdjustJetTransform(aimPoint);
				// The bonus is the position factor × the constant strength × the blueprint's turn
				// rate at the current forward speed.
				return this.GetTurnFactor() * MissileConstants.TurnThrusterStrength * this.Missile.Blueprint.MovementInfo.TurnRatePerFactor(this.Missile.VelocityForward);
			}
		}


		protected override void AffectMissileFlowDown()
		{
			// Places the component along the missile's local z axis at (index + 0.5 − count/2) ×
			// Scale × 0.5. With 4 components at Scale 1, index 0 sits at -0.75 and index 3 at
			// +0.75.
			this._forwardPosition = Vector3.forward * ((float)this.IndexInMissile + 0.5f - 0.5f * (float)this.Missile.Blueprint.Components.Count) * base.Size.Scale * 0.5f;
			// The effect is parented to the missile at that offset and initially faces local left.
			this._sideThrusterEffectSystem = R_Effects.JetEffect_B.InstantiateACopy(this.Missile.transform, this._forwardPosition, Quaternion.LookRotation(Vector3.left));
			this._sideThrusterEffectSystem.Init(null, new JetEffectConfig(this._effectSize * base.Size.Scale, this._lightShift * base.Size.Scale, this._flameShift * base.Size.Scale, this._flameLengthAdded, this._flameLengthMultiplier, this._flameRatio, this._flameMaxRatio, 0f, 0f, 0f, 0f));
			this._sideThrusterEffectSystem.EnableLight(false);
			// The effect starts stopped and is only restarted by GetTurnBonus while firing.
			this.HandleParticles(false);
		}


		protected void HandleParticles(bool isActive = false)
		{
			if (null != this._sideThrusterEffectSystem)
			{
				if (isActive)
					this._sideThrusterEffectSystem.Restart();
				else
					this._sideThrusterEffectSystem.Stop();
			}
		}


		protected void AdjustJetTransform(Vector3 aimPoint)
		{
			Vector3 localAimPoint = this.Missile.transform.InverseTransformPoint(aimPoint);
			// The sideways part of the aim point in missile space. If the aim point lies on the
			// forward axis, this projection is zero and normalizing it gives a zero vector.
			Vector3 jetDirection = Vector3.ProjectOnPlane(localAimPoint, Vector3.forward).normalized;
			if (this._forwardPosition.z < 0f)
			{
				// For components behind the missile's centre, the jet direction is reversed.
				jetDirection = -jetDirection;
			}
			if (null != this._sideThrusterEffectSystem)
			{
				Quaternion localRotation = Quaternion.LookRotation(jetDirection);
				// The effect sits one Scale back from the component along the jet direction,
				// facing along it.
				this._sideThrusterEffectSystem.transform.localPosition = this._forwardPosition - jetDirection * base.Size.Scale;
				this._sideThrusterEffectSystem.transform.localRotation = localRotation;
			}
		}


		protected float GetTurnFactor()
		{
			int count = this.Missile.Blueprint.Components.Count;
			float centreIndex = 0.5f * (float)count;
			// The factor is |index − count/2| / count². With 4 components, index 0 gives 2/16 =
			// 0.125 and index 2 gives 0, so components nearer the ends of the missile turn harder.
			return Mathf.Abs((float)this.IndexInMissile - centreIndex) / (float)count / (float)count;
		}


		public override void Destroy()
		{
			base.Destroy();
			this.DestroyParticles();
		}


		protected void DestroyParticles()
		{
			if (null != this._sideThrusterEffectSystem)
			{
				// The effect is stopped and detached from the missile, and a TimedObjectDestructor
				// with a 2 s timeout is added to it. Clearing the field then makes any later
				// HandleParticles or AdjustJetTransform call skip it.
				this._sideThrusterEffectSystem.Stop();
				this._sideThrusterEffectSystem.transform.parent = null;
				this._sideThrusterEffectSystem.gameObject.AddComponent<TimedObjectDestructor>().TimeOut = 2f;
				this._sideThrusterEffectSystem = null;
			}
		}


		private AdvancedJetEffects _sideThrusterEffectSystem = null;


		/// <summary>
		/// These jet appearance values feed the JetEffectConfig in AffectMissileFlowDown. The size,
		/// light shift and flame shift are multiplied by Size.Scale there.
		/// </summary>
		private float _effectSize = 0.125f;


		private float _lightShift = -0.8f;


		private float _flameShift = 0.8f;


		private float _flameLengthMultiplier = 1f;


		private float _flameLengthAdded = 0.1f;


		private float _flameRatio = 0f;


		private float _flameMaxRatio = 1f;


		/// <summary>
		/// Total fuel this thruster has burnt, compared against the percentage budget in
		/// GetTurnBonus.
		/// </summary>
		protected float FuelUsed;


		/// <summary>
		/// Zero means idle. While firing it holds Inaccuracy, the error below which firing stops.
		/// </summary>
		protected float TargetAngle;


		/// <summary>
		/// Local offset of this component from the missile centre, set in AffectMissileFlowDown.
		/// Its z sign decides whether the jet direction is reversed.
		/// </summary>
		private Vector3 _forwardPosition;
	}
}
