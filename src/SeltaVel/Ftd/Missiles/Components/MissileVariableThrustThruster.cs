/*
 * Missile thruster whose ramp time, thrust and start delay are player parameters; thrust is
 * bounded by the missile size's efficiency, and while thrusting it asks for gravity to be disabled
 * and emits smoke.
 */
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileVariableThrustThruster : MissilePropulsion
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_VariableThruster");

		public const enumMissileComponentType ComponentType = enumMissileComponentType.MissileVariableThrustThruster;

		public override enumMissileComponentCategory Category
		{
			get
			{
				return enumMissileComponentCategory.Thruster;
			}
		}

		public override string Name
		{
			get
			{
				return _locFile.Get("SpecialName", "Variable thruster");
			}
		}

		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "The variable thruster can be set to burn all of its fuel either very slowly (and go very long distances efficiently) or very quickly.");
			}
		}

		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile variable speed thruster";
			}
		}

		public override float HealthModifier
		{
			get
			{
				return 0.2f;
			}
		}

		protected override float RampTime
		{
			get
			{
				// Parameter indices follow the order of the Add calls in the constructor: 0 ramp
				// time, 1 thrust, 2 start delay. Reordering those calls changes these properties.
				return base.parameters[0].Value;
			}
		}

		protected override float StartDelay
		{
			get
			{
				return base.parameters[2].Value;
			}
		}

		public override float Thrust
		{
			get
			{
				return base.parameters[1].Value;
			}
		}

		public override float LaunchSpeed
		{
			get
			{
				// Inverse to size scale: a scale of 2 gives 10.
				return 20f / base.Size.Scale;
			}
		}

		public MissileVariableThrustThruster(MissileSize size, UIParameterBag bag)
			: base(size, bag)
		{
			// Maximum thrust is the base limit times efficiency, minimum is a tenth of that, and
			// the default is 1000 times efficiency. Bounds are set before the Add calls because
			// the thrust parameter uses them as its range.
			base.MaxThrust = MissileConstants.BaseThrustLimit * base.Size.EfficiencyModifier;
			float defaultThrust = 1000f * base.Size.EfficiencyModifier;
			base.MinThrust = base.MaxThrust / 10f;
			base.parameters.Add(_locFile.Get("Param_RampTime", "Ramp time"), _locFile.Get("Param_RampTime_Desc", "Thrust will gradually increase from 0 over this period"), 0f, 20f, 1f, 0.1f, _locFile.Get("Param_RampTime_Format", "{0}s"));
			base.parameters.Add(_locFile.Get("Param_ThrustPerSecond", "Thrust output"), _locFile.Get("Param_ThrustPerSecond_Desc", "Thrust output"), base.MinThrust, base.MaxThrust, defaultThrust, 1f, _locFile.Get("Param_ThrustPerSecond_Format", "{0}"));
			base.parameters.Add(_locFile.Get("Param_StartDelay", "Start delay"), _locFile.Get("Param_StartDelay_Desc", "Thruster will activate this much time after launch"), 0f, 10f, 0f, 0.1f, _locFile.Get("Param_StartDelay_Format", "{0}s"));
		}

		protected override bool HandleActiveThrust(float thrust)
		{
			// Sets the flag on every active thrust call and always reports thrust as handled.
			base.Missile.ThrusterWantsGravityDisabled = true;
			SplutterSmoke();
			return true;
		}
	}
}
