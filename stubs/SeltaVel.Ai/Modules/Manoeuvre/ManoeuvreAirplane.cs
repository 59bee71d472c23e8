// Replacement for the framework's ManoeuvreAirplane, written from its callers.
using SeltaVel.Ai.ConstructableSpecific;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Manoeuvre
{
	/// <summary>
	/// Steers an aircraft: always at full thrust, it turns towards the goal and pitches towards
	/// the goal's height.
	/// </summary>
	public class ManoeuvreAirplane : ManoeuvreAbstract
	{
		public const float AngleDeadband = 2f;

		/// <summary>
		/// The steepest the aircraft pitches up or down to change height, in degrees.
		/// </summary>
		public Var<float> PitchForAltitude { get; } = new Var<float>(30f);

		protected override void SteerHere(SteerPoint point)
		{
			Vector3 toGoal = point.GamePos - point.OurPos;
			Vector3 flat = new Vector3(toGoal.x, 0f, toGoal.z);
			Vector3 forward = C.Forward;
			Vector3 flatForward = new Vector3(forward.x, 0f, forward.z);
			C.MakeRequest(AiControlType.ThrustForward, 1f);
			if (flat.sqrMagnitude > 0f && flatForward.sqrMagnitude > 0f)
			{
				float azimuth = Vector3.SignedAngle(flatForward, flat, Vector3.up);
				if (azimuth > AngleDeadband)
				{
					C.MakeRequest(AiControlType.YawRight, Mathf.Clamp01(azimuth / 30f));
				}
				else if (azimuth < -AngleDeadband)
				{
					C.MakeRequest(AiControlType.YawLeft, Mathf.Clamp01(-azimuth / 30f));
				}
			}
			float wantedPitch = Mathf.Clamp(Mathf.Atan2(toGoal.y, Mathf.Max(flat.magnitude, 1f)) * Mathf.Rad2Deg, -PitchForAltitude.Us, PitchForAltitude.Us);
			float pitch = Mathf.Asin(Mathf.Clamp(forward.normalized.y, -1f, 1f)) * Mathf.Rad2Deg;
			float error = wantedPitch - pitch;
			if (error > AngleDeadband)
			{
				C.MakeRequest(AiControlType.PitchUp, Mathf.Clamp01(error / 30f));
			}
			else if (error < -AngleDeadband)
			{
				C.MakeRequest(AiControlType.PitchDown, Mathf.Clamp01(-error / 30f));
			}
		}
	}
}
