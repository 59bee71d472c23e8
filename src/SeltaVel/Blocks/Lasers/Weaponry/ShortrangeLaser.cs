/*
 * Defines the short-range laser's saved settings and its weapon behaviour. FocusDistance, Color
 * and WidthFactor are stored under variable ids 0, 1 and 2. When the focus changes, OnFocusChange
 * clamps the value and writes the range limit and the damage and AP multipliers to the damage
 * helper. Accuracy is read back from that range limit. Colour changes are queued into
 * ColorCallback. The beam is drawn in local space, the barrel turns toward the aim only when the
 * weapon can fire, and Secondary opens ShortRangeLaserUi.
 */
using SeltaVel.Blocks.Lasers.Weaponry.Ui;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Lasers.Weaponry
{
	public class ShortRangeLaserData : PrototypeSystem
	{
		/// <summary>
		/// The slider runs from 100 to 500 in steps of 1, with a default of 200.
		/// </summary>
		[LocalSliderScraped(0u, "###Laser_ShortRange.Attribute_FocusDistance", "Focus distance", "The focus distance is the maximum range of the laser. The lower you set it the more damage the laser will do", 100f, 500f, 1f, 200f)]
		public VarFloatClamp FocusDistance
		{
			get;
			set;
		} = new VarFloatClamp(200f, 100f, 500f);


		[Variable(1u, "", "")]
		public VarColor Color
		{
			get;
			set;
		} = new VarColor(UnityEngine.Color.green);


		/// <summary>
		/// Only the drawn width reads this, through GetWidth, not the damage.
		/// </summary>
		[LocalSliderScraped(2u, "###Laser_ShortRange.Attribute_VisualWidthMult", "Visual width multiplier", "Only affects the visuals, not the damage", 0.1f, 10f, 0.01f)]
		public VarFloatClamp WidthFactor
		{
			get;
			set;
		} = new VarFloatClamp(1f, 0.1f, 10f);


		public ShortRangeLaserData(uint uniqueId) : base(uniqueId)
		{
		}
	}
	public class ShortRangeLaser : ConventionalLaser
	{
		public static ILocFile _locFile = Loc.GetFile("Laser_ShortRange");

		public ShortRangeLaserData LaserData
		{
			get;
			set;
		} = new ShortRangeLaserData(193451u);


		public override float FieldOfFire => LaserConstants.SrCombinerFieldOfFire;

		public override float Attenuation => LaserConstants.SrCombinerAttenuation;

		/// <summary>
		/// Follows the clamped focus that OnFocusChange stores as RangeLimit.
		/// </summary>
		public override float Accuracy => GetFocusAccuracy(_damageHelper.RangeLimit);

		private ICarriedObjectReference _barrel;

		public override void WeaponStart()
		{
			base.WeaponStart();
			_barrel = CarryThisWithUs();
			// The handlers are hooked after base start, so later changes to focus and colour reach
			// the damage helper and ColorCallback.
			LaserData.FocusDistance.SetChangeAction(OnFocusChange);
			LaserData.Color.SetChangeAction(ColorChanged);
		}

		private void ColorChanged(UnityEngine.Color newColor, UnityEngine.Color oldColor, ChangeFunctionCallType changeType)
		{
			ColorCallback.Enqueue(newColor);
		}

		/// <summary>
		/// Linear interpolation, clamped, from the minimum focus to the maximum focus onto the
		/// matching damage constants. The two sibling methods do the same for AP and accuracy.
		/// </summary>
		private static float GetFocusDamageMultiplier(float focusRange)
		{
			return Interp.TwoPointsClamped(LaserConstants.SrCombinerMinFocus, LaserConstants.SrCombinerMaxFocus, LaserConstants.SrCombinerMinFocusDamage, LaserConstants.SrCombinerMaxFocusDamage, focusRange);
		}

		private static float GetFocusApMultiplier(float focusRange)
		{
			return Interp.TwoPointsClamped(LaserConstants.SrCombinerMinFocus, LaserConstants.SrCombinerMaxFocus, LaserConstants.SrCombinerMinFocusAp, LaserConstants.SrCombinerMaxFocusAp, focusRange);
		}

		private static float GetFocusAccuracy(float focusRange)
		{
			return Interp.TwoPointsClamped(LaserConstants.SrCombinerMinFocus, LaserConstants.SrCombinerMaxFocus, LaserConstants.SrCombinerMinFocusAcc, LaserConstants.SrCombinerMaxFocusAcc, focusRange);
		}

		private void OnFocusChange(float newFocus, float oldFocus, ChangeFunctionCallType changeType)
		{
			// The value is clamped to the combiner focus constants before use, so every derived
			// value uses the same bounded range.
			newFocus = Clamping.Clamp(newFocus, LaserConstants.SrCombinerMinFocus, LaserConstants.SrCombinerMaxFocus);
			_damageHelper.RangeLimit = newFocus;
			_damageHelper.DamageMultiplier = GetFocusDamageMultiplier(newFocus);
			_damageHelper.ApMultiplier = GetFocusApMultiplier(newFocus);
		}

		protected override void DrawBeam(LineRenderer LR, Vector3 exitPoint, Vector3 direction, Vector3 hitPoint)
		{
			// The line runs from the block's own origin to the hit point in the block's local
			// frame. It does not start at the exit point.
			Vector3 localHitPoint = GlobalPointToLocalPoint(hitPoint);
			LR.useWorldSpace = false;
			LR.positionCount = 2;
			LR.SetPosition(0, Vector3.zero);
			LR.SetPosition(1, localHitPoint);
		}

		protected override Vector3 GetLaserExitPoint()
		{
			// The beam leaves 3 units ahead of the block along the current aim direction.
			return GameWorldPosition + _direction * 3f;
		}

		protected override float GetWidth()
		{
			return LaserData.WidthFactor.Us;
		}

		public override void WeaponCheckDirection(WeaponStatusReturn WSR)
		{
			base.WeaponCheckDirection(WSR);
			if (canFire)
			{
				// The barrel keeps its last rotation whenever canFire is false.
				_barrel.SetRotationFromAnyThread(Quaternion.LookRotation(_direction, GameWorldUp));
			}
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			// Passed unchanged to each of the three append helpers below.
			int tipMask = 500;
			tip.SetSpecial_Name(Name + GetIdForName(), _locFile.Format("SpecialDescription", "Shorter focus distances mean the laser does more raw damage, but AP suffers. Current focus distance: <<{0}m>>, damage multiplier: <<x{1}>>, AP multiplier: <<x{2}>>.", LaserData.FocusDistance.Us, _damageHelper.DamageMultiplier, _damageHelper.ApMultiplier));
			AppendFireControlInfo(tip, tipMask);
			AppendCavityStats(tip, tipMask);
			AppendBasicConnectionInfo(tip, tipMask);
		}

		public override void Secondary(Transform T)
		{
			base.Secondary(T);
			new ShortRangeLaserUi(this).ActivateGui();
		}
	}
}
