using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Behaviour.Examples.Ftd
{
	/// <summary>
	/// Fights a land vehicle broadside on, as the naval behaviour does: far from the target (beyond
	/// the broadside bracket by more than the approach distance) it drives straight at it; nearer, it
	/// drives at the broadside angle to the line to the target, turning away when closer than the
	/// bracket (or the minimum distance to keep) and in when beyond it. Nearer than
	/// CeaseMovementBelow it stops where it is.
	/// </summary>
	public class FtdLand : BehaviourAbstract
	{
		public const float LookAhead = 200f;

		public VarVector2Pair BroadsideBracket { get; } = new VarVector2Pair(new Vector2(200f, 500f), 10f);

		public Var<float> NominalBroadsideAngle { get; } = new Var<float>(90f);

		public Var<float> MinimumBroadsideDistanceToMaintain { get; } = new Var<float>(100f);

		public Var<float> IdleApproachDistance { get; } = new Var<float>(500f);

		/// <summary>Nearer (metres) than this to the target it stops.</summary>
		public Var<float> CeaseMovementBelow { get; } = new Var<float>(0f);

		public override bool Move(IAdjustment adjustment, IManoeuvre manoeuvre, SteerPoint p, TargetPositionInfo target, AiDisplayOptions display)
		{
			if (C == null || manoeuvre == null || target == null || !target.Valid)
			{
				return false;
			}
			p.OurPos = C.CentreOfMass;
			Vector3 toTarget = Flat(target.Position - p.OurPos);
			float distance = toTarget.magnitude;
			Messenger.Length = 0;
			Vector3 goal;
			if (distance < CeaseMovementBelow.Us)
			{
				goal = p.OurPos;
				Messenger.AppendFormat("Holding position {0:0}m from the target", distance);
			}
			else if (distance > BroadsideBracket.Upper + IdleApproachDistance.Us || distance < 0.01f)
			{
				goal = target.Position;
				Messenger.AppendFormat("Closing in: {0:0}m to the target", distance);
			}
			else
			{
				float angle = NominalBroadsideAngle.Us;
				float closest = Mathf.Max(BroadsideBracket.Lower, MinimumBroadsideDistanceToMaintain.Us);
				if (distance < closest)
				{
					angle = Mathf.Lerp(angle, 180f, Mathf.Clamp01((closest - distance) / Mathf.Max(closest, 1f)));
				}
				else if (distance > BroadsideBracket.Upper)
				{
					angle = Mathf.Lerp(angle, 0f, Mathf.Clamp01((distance - BroadsideBracket.Upper) / Mathf.Max(IdleApproachDistance.Us, 1f)));
				}
				Vector3 bearing = toTarget / distance;
				Vector3 right = Quaternion.AngleAxis(angle, Vector3.up) * bearing;
				Vector3 left = Quaternion.AngleAxis(-angle, Vector3.up) * bearing;
				Vector3 forward = Flat(C.Forward);
				Vector3 heading = Vector3.Angle(forward, right) <= Vector3.Angle(forward, left) ? right : left;
				goal = p.OurPos + heading * LookAhead;
				Messenger.AppendFormat("Broadside at {0:0} degrees, {1:0}m from the target", angle, distance);
			}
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
