/*
 * Assigns control presets to propulsion modules based on which way each one faces relative to the
 * construct. SetDefaults picks a starting preset from the orientation. AddDifferentialYaw adds a
 * half-strength turning response to vertical thrusters mounted well off the centre of mass. The
 * Remove methods re-apply a single preset with a scale of 0, and some of them only do so for
 * particular orientations.
 */
using System;
using SeltaVel.Common.Controls;
using SeltaVel.Core.Widgets;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.BaseClasses
{
	public static class PropulsionDefaults
	{
		/// <summary>
		/// Eleven block types are grouped here as the ones these defaults are meant for; nothing in
		/// this class reads the array itself.
		/// </summary>
		public static readonly Type[] AutoConfiguredTypes = new Type[]
		{
			typeof(Propeller),
			typeof(HugePropeller),
			typeof(IonThruster),
			typeof(HugeIonThruster),
			typeof(Jet),
			typeof(HugeJet),
			typeof(JetController),
			typeof(HelicopterSpinner),
			typeof(Rudder),
			typeof(Hydrofoil),
			typeof(UniversalFlightSurface)
		};

		private const float _epsilon = 0.05f;

		/// <summary>
		/// Sideways distance from the centre of mass that AddDifferentialYaw compares against the
		/// absolute x offset: x = -2 gives 2 &gt; 1.5 and qualifies, while x = 1.0 does not.
		/// </summary>
		private const float _differentialEpsilon = 1.5f;

		public static void SetDefaults(AdvRespondingModule module)
		{
			float x = module.User.GetPositionRelativeToCentreOfMassOfMainHull().x;
			float y = module.User.GetPositionRelativeToCentreOfMassOfMainHull().y;
			float z = module.User.GetPositionRelativeToCentreOfMassOfMainHull().z;
			// Up and Down get the main-thruster preset, Left and Right turning at scale 1, and
			// Forwards and Backwards pitching at scale 1; Engine and All leave the module
			// untouched.
			switch (module.OrientationWithRespectToConstruct)
			{
			case Orientations.Engine:
				break;
			case Orientations.Up:
			case Orientations.Down:
				Preset.AdvSetAsMainThruster(module);
				break;
			case Orientations.Left:
			case Orientations.Right:
				Preset.AdvSetAsTurningThruster(module, new DoneLatch(true, true), 1f);
				break;
			case Orientations.Forwards:
			case Orientations.Backwards:
				Preset.SetAsPitchingThruster(module, new DoneLatch(true, true), 1f);
				break;
			case Orientations.All:
				break;
			}
		}

		public static void AddDifferentialYaw(AdvRespondingModule module)
		{
			float x = module.User.GetPositionRelativeToCentreOfMassOfMainHull().x;
			// Only vertically facing modules can add yaw, which they get by pushing harder on one
			// side of the centre of mass.
			if (module.OrientationWithRespectToConstruct != Orientations.Up && module.OrientationWithRespectToConstruct != Orientations.Down)
			{
				return;
			}
			if (Mathf.Abs(x) > _differentialEpsilon)
			{
				Preset.AdvSetAsTurningThruster(module, new DoneLatch(true, false), 0.5f);
			}
		}

		public static void RemoveHoverControl(AdvRespondingModule module)
		{
			// Only forward- and backward-facing modules are affected; every other orientation
			// returns without change.
			if (module.OrientationWithRespectToConstruct != Orientations.Forwards && module.OrientationWithRespectToConstruct != Orientations.Backwards)
			{
				return;
			}
			DoneLatch new_pos = new DoneLatch(true, false);
			Preset.SetAsPushingThruster(module, new_pos, 0f);
		}

		public static void RemoveStrafeControl(AdvRespondingModule module)
		{
			if (module.OrientationWithRespectToConstruct != Orientations.Right && module.OrientationWithRespectToConstruct != Orientations.Left)
			{
				return;
			}
			DoneLatch new_pos = new DoneLatch(true, false);
			Preset.SetAsPushingThruster(module, new_pos, 0f);
		}

		/// <summary>
		/// Unlike the hover and strafe versions, this has no orientation check and applies to every
		/// module passed in.
		/// </summary>
		public static void RemoveRollControl(AdvRespondingModule module)
		{
			DoneLatch new_pos = new DoneLatch(true, false);
			Preset.SetAsRollingThruster(module, new_pos, 0f);
		}

		public static void RemovePitchControl(AdvRespondingModule module)
		{
			DoneLatch new_pos = new DoneLatch(true, false);
			Preset.SetAsPitchingThruster(module, new_pos, 0f);
		}
	}
}
