// Replacement for the framework's ManoeuvreHover, written from its callers.
using SeltaVel.Ai.ConstructableSpecific;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Manoeuvre
{
	/// <summary>
	/// Steers a hovering or floating platform: it turns to face the goal, drives towards it more
	/// gently as it gets close, and rises or sinks to the goal's height.
	/// </summary>
	public class ManoeuvreHover : ManoeuvreAbstract
	{
		public const float AngleDeadband = 5f;
		public const float DistanceDeadband = 5f;
		public const float FullThrustDistance = 50f;
		public const float HeightDeadband = 1f;

		protected override void SteerHere(SteerPoint point)
		{
			Vector3 toGoal = point.GamePos - point.OurPos;
			Vector3 flat = new Vector3(toGoal.x, 0f, toGoal.z);
			Vector3 forward = C.Forward;
			forward.y = 0f;
			if (flat.sqrMagnitude > DistanceDeadband * DistanceDeadband && forward.sqrMagnitude > 0f)
			{
				float azimuth = Vector3.SignedAngle(forward, flat, Vector3.up);
				if (azimuth > AngleDeadband)
				{
					C.MakeRequest(AiControlType.YawRight, Mathf.Clamp01(azimuth / 45f));
				}
				else if (azimuth < -AngleDeadband)
				{
					C.MakeRequest(AiControlType.YawLeft, Mathf.Clamp01(-azimuth / 45f));
				}
				C.MakeRequest(AiControlType.ThrustForward, Mathf.Clamp01(flat.magnitude / FullThrustDistance));
			}
			if (toGoal.y > HeightDeadband)
			{
				C.MakeRequest(AiControlType.HoverUp, Mathf.Clamp01(toGoal.y / 10f));
			}
			else if (toGoal.y < -HeightDeadband)
			{
				C.MakeRequest(AiControlType.HoverDown, Mathf.Clamp01(-toGoal.y / 10f));
			}
		}
	}
}
