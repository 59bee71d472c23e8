// Replacement for the framework's FtdNavalAndLandManoeuvre, written from its callers.
using SeltaVel.Ai.ConstructableSpecific;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Manoeuvre.Examples.Ftd
{
	/// <summary>
	/// Drives a ship or land vehicle: it yaws towards the goal and drives forward, easing off as
	/// the goal comes near; once there it turns to the heading it is to end on.
	/// </summary>
	public class FtdNavalAndLandManoeuvre : ManoeuvreAbstract
	{
		public const float AngleDeadband = 3f;
		public const float ArrivedDistance = 10f;
		public const float FullThrustDistance = 100f;

		protected override void SteerHere(SteerPoint point)
		{
			Vector3 toGoal = point.GamePos - point.OurPos;
			Vector3 flat = new Vector3(toGoal.x, 0f, toGoal.z);
			Vector3 forward = C.Forward;
			forward.y = 0f;
			if (forward.sqrMagnitude <= 0f)
			{
				return;
			}
			Vector3 wanted = flat.magnitude > ArrivedDistance ? flat : point.RotationToEndOn * Vector3.forward;
			wanted.y = 0f;
			float azimuth = wanted.sqrMagnitude > 0f ? Vector3.SignedAngle(forward, wanted, Vector3.up) : 0f;
			if (azimuth > AngleDeadband)
			{
				C.MakeRequest(AiControlType.YawRight, Mathf.Clamp01(azimuth / 45f));
			}
			else if (azimuth < -AngleDeadband)
			{
				C.MakeRequest(AiControlType.YawLeft, Mathf.Clamp01(-azimuth / 45f));
			}
			if (flat.magnitude > ArrivedDistance)
			{
				C.MakeRequest(AiControlType.ThrustForward, Mathf.Clamp01(flat.magnitude / FullThrustDistance));
			}
		}
	}
}
