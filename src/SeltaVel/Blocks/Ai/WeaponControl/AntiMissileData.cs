/*
 * Settings for an anti-missile controller, each a clamped value with a slider or variable
 * attribute for the UI. CalcPriority combines ten of them into one score for a missile. The score
 * comes from how far the shots fired, turn angle, miss angle, range and speed go past their
 * thresholds. A localisation file is loaded once for the type by the static constructor.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	public class AntiMissileData : PrototypeSystem
	{
		/// <summary>
		/// CalcPriority uses this as the shot count allowed before shots begin adding to the score.
		/// </summary>
		[LocalSliderScraped(0u, "###AI_AntiMissileController_Data.Attribute_AcceptableShots", "a) Acceptable shots {0}", "The number of shells fired at a missile before we lower the priority of the missile.", 0f, 10f, 1f)]
		public VarFloatClamp a { get; set; } = new VarFloatClamp(3f, 0f, 10f, NoLimitMode.Clamped);

		/// <summary>
		/// Each shot beyond a adds this amount to the score in CalcPriority.
		/// </summary>
		[LocalSliderScraped(1u, "###AI_AntiMissileController_Data.Attribute_PriorityLossPerShot", "b) Priority loss per shot {0}", "The loss of priority with each shot above the acceptable shot count.", 0f, 10f, 0.1f)]
		public VarFloatClamp b { get; set; } = new VarFloatClamp(1f, 0f, 10f, NoLimitMode.Clamped);

		/// <summary>
		/// Turn angles up to this value add nothing to the score. Above it, d is charged per
		/// degree.
		/// </summary>
		[LocalSliderScraped(2u, "###AI_AntiMissileController_Data.Attribute_AcceptableAngle", "c) Acceptable angle to engage {0}°", "The angle we need to turn to engage that we find acceptable. Priority will only be lost above this angle.", 0f, 180f, 1f)]
		public VarFloatClamp c { get; set; } = new VarFloatClamp(20f, 0f, 180f, NoLimitMode.Clamped);

		[LocalSliderScraped(3u, "###AI_AntiMissileController_Data.Attribute_PriorityLossPerExtraAngle", "d) Priority loss per extra angle {0}", "The loss of priority per degree for angle needed to turn to engage, above the acceptable limit.", 0f, 2f, 0.01f)]
		public VarFloatClamp d { get; set; } = new VarFloatClamp(0.025f, 0f, 2f, NoLimitMode.Clamped);

		/// <summary>
		/// Miss angles up to this value add nothing. Above it, f is charged per degree.
		/// </summary>
		[LocalSliderScraped(4u, "###AI_AntiMissileController_Data.Attribute_AcceptableMissAngle", "e) Acceptable miss angle {0}°", "The miss angle of the missile below which no priority will be lost.", 0f, 180f, 1f)]
		public VarFloatClamp e { get; set; } = new VarFloatClamp(20f, 0f, 180f, NoLimitMode.Clamped);

		[LocalSliderScraped(5u, "###AI_AntiMissileController_Data.Attribute_PriorityLossPerMissAngle", "f) Priority loss per miss angle {0}", "The loss of priority per degree of missile miss angle above the acceptable limit.", 0f, 2f, 0.01f)]
		public VarFloatClamp f { get; set; } = new VarFloatClamp(0.05f, 0f, 2f, NoLimitMode.Clamped);

		/// <summary>
		/// Ranges up to this value add nothing. Above it, h is charged per metre.
		/// </summary>
		[LocalSliderScraped(6u, "###AI_AntiMissileController_Data.Attribute_AcceptableRange", "g) Acceptable range {0}m", "The range below which we will engage.", 0f, 1000f, 1f)]
		public VarFloatClamp g { get; set; } = new VarFloatClamp(100f, 0f, 1000f, NoLimitMode.Clamped);

		[LocalSliderScraped(7u, "###AI_AntiMissileController_Data.Attribute_PriorityLossPerMeter", "h) Priority loss per meter {0}", "The loss of priority per meter of missile range above the acceptable limit.", 0f, 1f, 0.01f)]
		public VarFloatClamp h { get; set; } = new VarFloatClamp(0.01f, 0f, 1f, NoLimitMode.Clamped);

		/// <summary>
		/// This is the speed threshold for j. With the default of 0, the full speed counts.
		/// </summary>
		[LocalSliderScraped(8u, "###AI_AntiMissileController_Data.Attribute_AcceptableSpeed", "i) Acceptable speed {0}m/s", "The speed of the missile below which no priority will be lost.", 0f, 1000f, 1f)]
		public VarFloatClamp i { get; set; } = new VarFloatClamp(0f, 0f, 1000f, NoLimitMode.Clamped);

		/// <summary>
		/// This is the only one of the ten CalcPriority weights whose range goes below zero. A
		/// negative value makes faster missiles lower the score rather than raise it.
		/// </summary>
		[LocalSliderScraped(9u, "###AI_AntiMissileController_Data.Attribute_PriorityLossPerSpeed", "j) Priority loss per speed {0}", "The loss of priority per meter per second of missile speed above the acceptable limit.", -2f, 2f, 0.01f, 0f)]
		public VarFloatClamp j { get; set; } = new VarFloatClamp(0f, -2f, 2f, NoLimitMode.Clamped);

		[LocalVariableScraped(10u, "###AI_AntiMissileController_Data.Attribute_ControlType", "Control type", "Which turrets do we control?")]
		public Var<AmccTurretControlTypes> ControlTypes { get; set; } = new Var<AmccTurretControlTypes>(AmccTurretControlTypes.OnlyOne);

		[LocalSliderScraped(11u, "###AI_AntiMissileController_Data.Attribute_AltitudeBracket", "Altitude bracket {0}m up to {1}m", "Min and max altitudes to engage.", -100f, 2000f, 1f, NoLimit = NoLimitMode.Both)]
		public VarVector2PairClamp AltitudeBracket { get; set; } = new VarVector2PairClamp(new Vector2(-100f, 2000f), 10f, -100f, 2000f, NoLimitMode.Both);

		/// <summary>
		/// The stored bracket starts at the full 0 to 2000 span, so by default no diameter is
		/// excluded.
		/// </summary>
		[LocalSliderScraped(12u, "###AI_AntiMissileController_Data.Attribute_EngageDiameter", "Engage diameter between {0}mm and {1}mm", "Min and max diameter of projectile to engage. 250mm for small missile, 500mm for medium, 1000mm for large.", 0f, 2000f, 1f)]
		public VarVector2PairClamp DiameterBracket { get; set; } = new VarVector2PairClamp(new Vector2(0f, 2000f), 20f, 0f, 2000f, NoLimitMode.Clamped);

		[LocalSliderScraped(13u, "###AI_AntiMissileController_Data.Attribute_DiameterMultiplier", "Diameter priority multiplier {0}x", "A large missile's priority will be multiplied by this value, a small missile's priority divided by this value. Values above 1 mean preferred targets are large, below 1 preferred targets are small.", 0.1f, 10f, 0.1f, 1f)]
		public VarFloatClamp DiameterMultiplier { get; set; } = new VarFloatClamp(1f, 0.1f, 10f, NoLimitMode.Clamped);

		[LocalVariableScraped(14u, "###AI_AntiMissileController_Data.Attribute_TargetType", "Target flag", "")]
		public VarIntClamp TargetType { get; set; } = new VarIntClamp(0, 0, 2, NoLimitMode.Clamped);

		public static ILocFile _locFile;

		/// <summary>
		/// The static constructor loads the localisation file once for the type rather than once
		/// per instance.
		/// </summary>
		static AntiMissileData()
		{
			_locFile = Loc.GetFile("AI_AntiMissileController_Data");
		}

		public AntiMissileData(uint uniqueId) : base(uniqueId)
		{
		}

		/// <summary>
		/// The score starts at 1 and adds, for each of the five inputs, its excess over the
		/// threshold times a weight. Negative excess is floored at 0 by Mathf.Max. With the
		/// defaults, 5 shots, a 60° turn, a 10° miss angle, 300 m and 200 m/s give 1 + 2·1 +
		/// 40·0.025 + 0 + 200·0.01 + 200·0 = 6. The result is never below 1 unless j is negative.
		/// </summary>
		public float CalcPriority(int shellsFired, float angleToEngage, float angleOfEngagement, float rangeToUs, float speed)
		{
			return 1f + Mathf.Max((float)shellsFired - (float)a, 0f) * (float)b + Mathf.Max(angleToEngage - (float)c, 0f) * (float)d + Mathf.Max(angleOfEngagement - (float)e, 0f) * (float)f + Mathf.Max(rangeToUs - (float)g, 0f) * (float)h + Mathf.Max(speed - (float)i, 0f) * (float)j;
		}
	}
}
