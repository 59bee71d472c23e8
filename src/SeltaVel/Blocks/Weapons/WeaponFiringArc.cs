using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Weapons
{
	/// <summary>
	/// The directions a weapon may aim in, as limits on azimuth and elevation measured in the frame
	/// of the vehicle (or of the parent construct). Azimuth is negative to the left and positive to
	/// the right; elevation is negative upwards and positive downwards. With FlipAz the allowed
	/// azimuths are those outside the limits instead of inside them.
	/// </summary>
	public class WeaponFiringArc : PrototypeSystem
	{
		public static ILocFile _locFile;

		private Vector3 _lastGoodLocalDirection = Vector3.forward;

		static WeaponFiringArc()
		{
			_locFile = Loc.GetFile("Weapons_WeaponFiringArc");
		}

		public WeaponFiringArc(uint uniqueId) : base(uniqueId)
		{
		}

		[Variable(0u, "Limitations enabled", "Whether the limits below apply")]
		public VarBool LimitationsEnabled { get; set; } = new VarBool(false);

		[Variable(1u, "Relative to parent", "Measure the limits in the frame of the parent construct instead of the vehicle")]
		public VarBool IsRelativeToParent { get; set; } = new VarBool(false);

		[Variable(2u, "Flip azimuth", "Allow the azimuths outside the limits instead of inside them")]
		public VarBool FlipAz { get; set; } = new VarBool(false);

		[Variable(3u, "Minimum azimuth", "")]
		public VarFloatClamp MinPlatformAz { get; set; } = new VarFloatClamp(-180f, -180f, 180f, NoLimitMode.Clamped);

		[Variable(4u, "Maximum azimuth", "")]
		public VarFloatClamp MaxPlatformAz { get; set; } = new VarFloatClamp(180f, -180f, 180f, NoLimitMode.Clamped);

		[Variable(5u, "Minimum elevation", "")]
		public VarFloatClamp MinPlatformEl { get; set; } = new VarFloatClamp(-90f, -90f, 90f, NoLimitMode.Clamped);

		[Variable(6u, "Maximum elevation", "")]
		public VarFloatClamp MaxPlatformEl { get; set; } = new VarFloatClamp(90f, -90f, 90f, NoLimitMode.Clamped);

		/// <summary>
		/// Whether a world direction lies within the arc, given the rotation of the frame the limits
		/// are measured in. A direction that does is remembered as the last good one.
		/// </summary>
		public bool CheckArc(Vector3 worldDirection, Quaternion frameRotation)
		{
			if (worldDirection == Vector3.zero)
			{
				return false;
			}
			Vector3 local = Quaternion.Inverse(frameRotation) * worldDirection.normalized;
			if (LimitationsEnabled.Us && !WithinLimits(local))
			{
				return false;
			}
			_lastGoodLocalDirection = local;
			return true;
		}

		/// <summary>
		/// The last direction found within the arc, turned into world space by the frame's rotation.
		/// </summary>
		public Vector3 GetLastGoodWorldDirection(Quaternion frameRotation)
		{
			return frameRotation * _lastGoodLocalDirection;
		}

		/// <summary>
		/// Puts the limits in order: each minimum no greater than its maximum.
		/// </summary>
		public void RationaliseParameters()
		{
			if (MinPlatformEl.Us > MaxPlatformEl.Us)
			{
				float min = MaxPlatformEl.Us;
				MaxPlatformEl.Us = MinPlatformEl.Us;
				MinPlatformEl.Us = min;
			}
			if (MinPlatformAz.Us > MaxPlatformAz.Us)
			{
				float min = MaxPlatformAz.Us;
				MaxPlatformAz.Us = MinPlatformAz.Us;
				MinPlatformAz.Us = min;
			}
		}

		/// <summary>
		/// Adds the controls for the limits to a table.
		/// </summary>
		public void PopulateUiTable(ScreenSegmentTable table)
		{
			table.AddInterpretter(SubjectiveFloatClamped<WeaponFiringArc>.Quick(this, -180f, 180f, 1f, M.m<WeaponFiringArc>((WeaponFiringArc I) => I.MinPlatformAz.Us), _locFile.Get("Bar_MinAzimuth", "Minimum azimuth {0}°"), delegate(WeaponFiringArc I, float f)
			{
				I.MinPlatformAz.Us = f;
			}, new ToolTip(_locFile.Get("Bar_MinAzimuth_Tip", "The leftmost direction the weapon may aim in. Negative is left."))));
			table.AddInterpretter(SubjectiveFloatClamped<WeaponFiringArc>.Quick(this, -180f, 180f, 1f, M.m<WeaponFiringArc>((WeaponFiringArc I) => I.MaxPlatformAz.Us), _locFile.Get("Bar_MaxAzimuth", "Maximum azimuth {0}°"), delegate(WeaponFiringArc I, float f)
			{
				I.MaxPlatformAz.Us = f;
			}, new ToolTip(_locFile.Get("Bar_MaxAzimuth_Tip", "The rightmost direction the weapon may aim in. Positive is right."))));
			table.AddInterpretter(SubjectiveFloatClamped<WeaponFiringArc>.Quick(this, -90f, 90f, 1f, M.m<WeaponFiringArc>((WeaponFiringArc I) => I.MinPlatformEl.Us), _locFile.Get("Bar_MinElevation", "Minimum elevation {0}°"), delegate(WeaponFiringArc I, float f)
			{
				I.MinPlatformEl.Us = f;
			}, new ToolTip(_locFile.Get("Bar_MinElevation_Tip", "The highest direction the weapon may aim in. Negative is upwards."))));
			table.AddInterpretter(SubjectiveFloatClamped<WeaponFiringArc>.Quick(this, -90f, 90f, 1f, M.m<WeaponFiringArc>((WeaponFiringArc I) => I.MaxPlatformEl.Us), _locFile.Get("Bar_MaxElevation", "Maximum elevation {0}°"), delegate(WeaponFiringArc I, float f)
			{
				I.MaxPlatformEl.Us = f;
			}, new ToolTip(_locFile.Get("Bar_MaxElevation_Tip", "The lowest direction the weapon may aim in. Positive is downwards."))));
			table.AddInterpretter(SubjectiveToggle<WeaponFiringArc>.Quick(this, _locFile.Get("Toggle_FlipAzimuth", "Flip azimuth"), new ToolTip(_locFile.Get("Toggle_FlipAzimuth_Tip", "Allow the azimuths outside the limits instead of inside them")), delegate(WeaponFiringArc I, bool b)
			{
				I.FlipAz.Us = b;
			}, (WeaponFiringArc I) => I.FlipAz.Us));
			table.AddInterpretter(SubjectiveToggle<WeaponFiringArc>.Quick(this, _locFile.Get("Toggle_RelativeToParent", "Relative to parent construct"), new ToolTip(_locFile.Get("Toggle_RelativeToParent_Tip", "Measure the limits in the frame of the parent construct instead of the vehicle")), delegate(WeaponFiringArc I, bool b)
			{
				I.IsRelativeToParent.Us = b;
			}, (WeaponFiringArc I) => I.IsRelativeToParent.Us));
		}

		private bool WithinLimits(Vector3 local)
		{
			float azimuth = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
			// Elevation is positive downwards, so a direction with positive y has negative elevation.
			float elevation = -Mathf.Asin(Mathf.Clamp(local.y, -1f, 1f)) * Mathf.Rad2Deg;
			bool insideAzimuth = azimuth >= MinPlatformAz.Us && azimuth <= MaxPlatformAz.Us;
			bool azimuthAllowed = FlipAz.Us ? !insideAzimuth : insideAzimuth;
			bool elevationAllowed = elevation >= MinPlatformEl.Us && elevation <= MaxPlatformEl.Us;
			return azimuthAllowed && elevationAllowed;
		}
	}
}
