/*
 * Holds tuning numbers for advanced cannons as static read-only properties. Nearly all return
 * literals; four damage values derive directly from the private BaselineMultiplier, and flak
 * damage derives from explosive damage in turn, so changing the multiplier shifts all five
 * together. Because these are properties rather than const fields, each read runs a getter, and
 * the values cannot appear where C# needs a compile-time constant, such as attribute arguments or
 * switch labels.
 */
namespace SeltaVel.Ftd.AdvancedCannons
{
	public class AdvCannonConstants
	{
		/// <summary>
		/// No setters exist, so callers can only read these values.
		/// </summary>
		public static float BaseHealth
		{
			get
			{
				return 2000f;
			}
		}

		public static float VolumeModifierExponent
		{
			get
			{
				return 0.6f;
			}
		}

		public static float VolumeWeakModifierExponent
		{
			get
			{
				return 0.15f;
			}
		}

		public static float MaxFuseLength
		{
			get
			{
				return 0.1f;
			}
		}

		public static float CoolingPenaltyPerExtraBarrel
		{
			get
			{
				return 0.2f;
			}
		}

		public static float CoolerMultiplierIncrease
		{
			get
			{
				return 0.5f;
			}
		}

		public static float BaseCoolDownIntakes
		{
			get
			{
				return 2f;
			}
		}

		public static float BaseReloadTime
		{
			get
			{
				return 17.5f;
			}
		}

		public static float BaseAmmoCost
		{
			get
			{
				return 50f;
			}
		}

		public static float CasingCostModifier
		{
			get
			{
				return 0.25f;
			}
		}

		/// <summary>
		/// BaseRecoil, BarrelRecoilCapacity and RailMaxShellDraw all return 12500.
		/// </summary>
		public static float BaseRecoil
		{
			get
			{
				return 12500f;
			}
		}

		public static float BarrelRecoilCapacity
		{
			get
			{
				return 12500f;
			}
		}

		public static float BarrelRecoilRefresh
		{
			get
			{
				return 200f;
			}
		}

		public static float HydraulicRecoilCapacity
		{
			get
			{
				return 800f;
			}
		}

		public static float HydraulicRecoilRefresh
		{
			get
			{
				return 120f;
			}
		}

		public static float AbsorbedRecoilForce
		{
			get
			{
				return 0.25f;
			}
		}

		public static float RecoilInaccuracyIncrease
		{
			get
			{
				return 0.6f;
			}
		}

		public static float BaseInaccuracy
		{
			get
			{
				return 0.3f;
			}
		}

		public static float RailAccuracyModifier
		{
			get
			{
				return 2f;
			}
		}

		public static float FlareAccuracyBoost
		{
			get
			{
				return 0.5f;
			}
		}

		public static float MultiBarrelInaccuracy
		{
			get
			{
				return 1.2f;
			}
		}

		public static float MultiBarrelInaccuracyStep
		{
			get
			{
				return 0.05f;
			}
		}

		public static float MultiBarrelCoolerFactorStep
		{
			get
			{
				return 0.05f;
			}
		}

		public static float BaseGpEnergy
		{
			get
			{
				return 212500f;
			}
		}

		public static float BaseKineticDamage
		{
			get
			{
				return 3.5f;
			}
		}

		public static float BaseApPerMs
		{
			get
			{
				return 0.0175f;
			}
		}

		/// <summary>
		/// Private scale applied to the explosive, EMP, frag and powder damage bases below.
		/// </summary>
		private static float BaselineMultiplier
		{
			get
			{
				return 20f;
			}
		}

		/// <summary>
		/// 120 * 20 = 2400.
		/// </summary>
		public static float BaseExplosiveDamage
		{
			get
			{
				return 120f * AdvCannonConstants.BaselineMultiplier;
			}
		}

		/// <summary>
		/// 75 * 20 = 1500.
		/// </summary>
		public static float BaseEmpDamage
		{
			get
			{
				return 75f * AdvCannonConstants.BaselineMultiplier;
			}
		}

		/// <summary>
		/// 3000 * 20 = 60000.
		/// </summary>
		public static float BaseFragDamage
		{
			get
			{
				return 3000f * AdvCannonConstants.BaselineMultiplier;
			}
		}

		/// <summary>
		/// 85% of explosive damage: 2400 * 0.85 = 2040, so it follows any change to the explosive
		/// base.
		/// </summary>
		public static float BaseFlakDamage
		{
			get
			{
				return AdvCannonConstants.BaseExplosiveDamage * 0.85f;
			}
		}

		public static float FlakRadiusFactor
		{
			get
			{
				return 3f;
			}
		}

		/// <summary>
		/// 120 * 20 / 15 = 160.
		/// </summary>
		public static float BasePowderDamage
		{
			get
			{
				return 120f * AdvCannonConstants.BaselineMultiplier / 15f;
			}
		}

		public static float HeshThumpAp
		{
			get
			{
				return 15f;
			}
		}

		public static float RailChargerEnergy
		{
			get
			{
				return 200f;
			}
		}

		public static float RailMagnetEnergy
		{
			get
			{
				return 0f;
			}
		}

		public static float RailBarrelRailEnergy
		{
			get
			{
				return 5000f;
			}
		}

		public static float RailMaxShellDraw
		{
			get
			{
				return 12500f;
			}
		}

		public static float RailCasingModifier
		{
			get
			{
				return 0.5f;
			}
		}

		public static float ShieldMinReflect
		{
			get
			{
				return 0.05f;
			}
		}

		public static float ShieldAngleVariance
		{
			get
			{
				return 0.05f;
			}
		}

		public static float ShieldStrengthRange
		{
			get
			{
				return 3f;
			}
		}

		public static float ShieldBaseDisruptRegen
		{
			get
			{
				return 0.04f;
			}
		}

		public static float ShieldMaxDisruptionEMP
		{
			get
			{
				return 2000f;
			}
		}

		public static float GravRamDamageFactor
		{
			get
			{
				return 0.7f;
			}
		}

		public static float BaseBleederSpeedModifierBoost
		{
			get
			{
				return 0.15f;
			}
		}

		public static float BaseBleederInaccuracyFactor
		{
			get
			{
				return 1.35f;
			}
		}

		public static float TracerTrailLengthMultiplier
		{
			get
			{
				return 2f;
			}
		}

		/// <summary>
		/// The only integer value in the class.
		/// </summary>
		public static int ShellModuleCountCap
		{
			get
			{
				return 20;
			}
		}

		public static float MaxBarrelContractionSec
		{
			get
			{
				return 0.5f;
			}
		}

		public static float MuzzleFlashSizeModifier
		{
			get
			{
				return 0.5f;
			}
		}

		/// <summary>
		/// The three head speed modifiers fall in steps of 0.15: 1.6, 1.45 and 1.3.
		/// </summary>
		public static float HeadFastSpeedModifier
		{
			get
			{
				return 1.6f;
			}
		}

		public static float HeadMediumSpeedModifier
		{
			get
			{
				return 1.45f;
			}
		}

		public static float HeadSlowSpeedModifier
		{
			get
			{
				return 1.3f;
			}
		}

		/// <summary>
		/// Head AP modifiers range from 2.5 for sabot down to 1 for medium and hp.
		/// </summary>
		public static float HeadSabotApModifier
		{
			get
			{
				return 2.5f;
			}
		}

		public static float HeadFastApModifier
		{
			get
			{
				return 1.65f;
			}
		}

		public static float HeadSkimmerApModifier
		{
			get
			{
				return 1.4f;
			}
		}

		public static float HeadMediumApModifier
		{
			get
			{
				return 1f;
			}
		}

		public static float HeadHpApModifier
		{
			get
			{
				return 1f;
			}
		}

		public static float HeadSabotKineticModifier
		{
			get
			{
				return 0.85f;
			}
		}

		public static float HeadFastKineticModifier
		{
			get
			{
				return 1f;
			}
		}

		public static float HeadMediumKineticModifier
		{
			get
			{
				return 1.65f;
			}
		}

		public static float HeadHpKineticModifier
		{
			get
			{
				return 1.2f;
			}
		}

		public static float BodyKineticModifier
		{
			get
			{
				return 1f;
			}
		}

		public static float BodySpeedModifier
		{
			get
			{
				return 1.1f;
			}
		}

		public static float BodyHealthModifier
		{
			get
			{
				return 1f;
			}
		}

		public static float SabotApModifier
		{
			get
			{
				return 1.4f;
			}
		}

		public static float SabotKineticModifier
		{
			get
			{
				return 0.8f;
			}
		}

		public static float SabotSpeedModifier
		{
			get
			{
				return 1.1f;
			}
		}

		/// <summary>
		/// The four General modifiers all return 1.
		/// </summary>
		public static float GeneralKineticModifier
		{
			get
			{
				return 1f;
			}
		}

		public static float GeneralSpeedModifier
		{
			get
			{
				return 1f;
			}
		}

		public static float GeneralHealthModifier
		{
			get
			{
				return 1f;
			}
		}

		public static float GeneralAPModifier
		{
			get
			{
				return 1f;
			}
		}

		public static float HeadWeakHealthModifier
		{
			get
			{
				return 0.5f;
			}
		}

		public static float WeakHealthModifier
		{
			get
			{
				return 0.4f;
			}
		}

		public static float WeakAPModifier
		{
			get
			{
				return 0.1f;
			}
		}
	}
}
