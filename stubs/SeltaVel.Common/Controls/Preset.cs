// Replacement for the framework's Preset, written from its callers.
using SeltaVel.Common.Controls.Thrusters;
using UnityEngine;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// Sets up which control axes a responding module answers to, from the way the block pushes
	/// (its orientation with respect to the construct) and where it sits relative to the main hull's
	/// centre of mass. A strength of zero removes the response.
	/// </summary>
	public static class Preset
	{
		private static float SignOf(float value)
		{
			if (value > 0f)
			{
				return 1f;
			}
			return value < 0f ? -1f : 0f;
		}

		private static void ClearAll(AdvRespondingModule module)
		{
			module.MainScale.Us = 0f;
			module.ForwardScale.Us = 0f;
			module.UpScale.Us = 0f;
			module.YawScale.Us = 0f;
			module.PitchScale.Us = 0f;
			module.RollScale.Us = 0f;
		}

		private static void Begin(AdvRespondingModule module, DoneLatch latch)
		{
			if (latch != null && latch.PassAndClear())
			{
				ClearAll(module);
			}
		}

		/// <summary>
		/// The torque, in construct space, that a push of one unit from this module gives about the
		/// main hull's centre of mass.
		/// </summary>
		private static Vector3 Torque(AdvRespondingModule module)
		{
			Vector3 offset = module.User != null ? module.User.GetPositionRelativeToCentreOfMassOfMainHull() : Vector3.zero;
			return Vector3.Cross(offset, ThrusterBalance.Direction(module.OrientationWithRespectToConstruct));
		}

		/// <summary>
		/// Answers the main drive and pushes along its own direction: forwards and up count
		/// positive, backwards and down negative.
		/// </summary>
		public static void AdvSetAsMainThruster(AdvRespondingModule module)
		{
			ClearAll(module);
			module.MainScale.Us = 1f;
			SetAsPushingThruster(module, null, 1f);
		}

		/// <summary>
		/// Answers the push command along the block's direction (forwards/backwards or up/down).
		/// </summary>
		public static void SetAsPushingThruster(AdvRespondingModule module, DoneLatch latch, float strength)
		{
			Begin(module, latch);
			Vector3 push = ThrusterBalance.Direction(module.OrientationWithRespectToConstruct);
			if (push.z != 0f)
			{
				module.ForwardScale.Us = strength * push.z;
			}
			if (push.y != 0f)
			{
				module.UpScale.Us = strength * push.y;
			}
		}

		/// <summary>
		/// Answers yaw in the sense the block's push turns the construct (yaw right is positive
		/// turning about the up axis).
		/// </summary>
		public static void AdvSetAsTurningThruster(AdvRespondingModule module, DoneLatch latch, float strength)
		{
			Begin(module, latch);
			module.YawScale.Us = strength * SignOf(Torque(module).y);
		}

		/// <summary>
		/// Answers pitch in the sense the block's push pitches the construct (pitch up turns the nose
		/// up, i.e. negative about the right axis).
		/// </summary>
		public static void SetAsPitchingThruster(AdvRespondingModule module, DoneLatch latch, float strength)
		{
			Begin(module, latch);
			module.PitchScale.Us = strength * SignOf(-Torque(module).x);
		}

		/// <summary>
		/// Answers roll in the sense the block's push rolls the construct (roll right is negative
		/// about the forward axis).
		/// </summary>
		public static void SetAsRollingThruster(AdvRespondingModule module, DoneLatch latch, float strength)
		{
			Begin(module, latch);
			module.RollScale.Us = strength * SignOf(-Torque(module).z);
		}

		/// <summary>
		/// Old mode 1 and 3: a plain thruster on the main drive, reversed when asked.
		/// </summary>
		public static void AdvSetAsThrusterOrThrusterReverse(AdvRespondingModule module, bool reverse)
		{
			ClearAll(module);
			module.MainScale.Us = reverse ? -1f : 1f;
		}

		/// <summary>
		/// Old mode 4 and 5: answers roll only, reversed when asked.
		/// </summary>
		public static void AdvSetAsRollOrRollReverse(AdvRespondingModule module, bool reverse)
		{
			ClearAll(module);
			module.RollScale.Us = reverse ? -1f : 1f;
		}
	}
}
