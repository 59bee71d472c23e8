// Replacement for the framework's FtdNaval, written from its callers.
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Behaviour.Examples
{
	/// <summary>
	/// Fights a ship broadside on. Far from the target (beyond the broadside bracket by more than
	/// the approach distance) it heads straight for it. Nearer, it sails at the broadside angle to
	/// the line to the target, on whichever side needs the smaller turn: turning away when closer
	/// than the bracket (or the minimum distance to keep), turning in when beyond it.
	/// </summary>
	public class FtdNaval : BehaviourAbstract
	{
		public const float LookAhead = 200f;

		/// <summary>The range of distances (metres) to fight at.</summary>
		public VarVector2Pair BroadsideDistance { get; } = new VarVector2Pair(new Vector2(300f, 600f), 10f);

		/// <summary>The angle (degrees) between the heading and the line to the target while fighting.</summary>
		public Var<float> NominalBroadsideAngle { get; } = new Var<float>(90f);

		/// <summary>Never closer than this (metres) to the target.</summary>
		public Var<float> MinimumBroadsideDistanceToMaintain { get; } = new Var<float>(200f);

		/// <summary>How far (metres) beyond the broadside bracket it still manoeuvres rather than heading straight in.</summary>
		public Var<float> IdleApproachDistance { get; } = new Var<float>(500f);

		public override bool Move(IAdjustment adjustment, IManoeuvre manoeuvre, SteerPoint p, TargetPositionInfo target, AiDisplayOptions display)
		{
			if (C == null || target == null || !target.Valid)
			{
				return false;
			}
			p.OurPos = C.CentreOfMass;
			Vector3 toTarget = Flat(target.Position - p.OurPos);
			float distance = toTarget.magnitude;
			Vector3 goal;
			if (distance > BroadsideDistance.Upper + IdleApproachDistance.Us || distance < 0.01f)
			{
				goal = target.Position;
			}
			else
			{
				float angle = NominalBroadsideAngle.Us;
				float closest = Mathf.Max(BroadsideDistance.Lower, MinimumBroadsideDistanceToMaintain.Us);
				if (distance < closest)
				{
					angle = Mathf.Lerp(angle, 180f, Mathf.Clamp01((closest - distance) / Mathf.Max(closest, 1f)));
				}
				else if (distance > BroadsideDistance.Upper)
				{
					angle = Mathf.Lerp(angle, 0f, Mathf.Clamp01((distance - BroadsideDistance.Upper) / Mathf.Max(IdleApproachDistance.Us, 1f)));
				}
				Vector3 bearing = toTarget / distance;
				Vector3 right = Quaternion.AngleAxis(angle, Vector3.up) * bearing;
				Vector3 left = Quaternion.AngleAxis(-angle, Vector3.up) * bearing;
				Vector3 forward = Flat(C.Forward);
				Vector3 heading = Vector3.Angle(forward, right) <= Vector3.Angle(forward, left) ? right : left;
				goal = p.OurPos + heading * LookAhead;
			}
			goal.y = 0f;
			if (adjustment != null)
			{
				goal = adjustment.Adjust(p, null, new[] { new PointWeight(goal, 1f) });
			}
			float goalDistance = (goal - p.OurPos).magnitude;
			p.SetGoal(goal, goalDistance, goalDistance > 50f);
			manoeuvre.GoHere(p);
			return true;
		}

		private static Vector3 Flat(Vector3 v)
		{
			return new Vector3(v.x, 0f, v.z);
		}
	}
}
