// Replacement for the framework's BehaviourPointAndMaintainDistance, written from its callers.
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Behaviour
{
	/// <summary>
	/// Keeps a set distance from the target, facing it.
	/// </summary>
	public class BehaviourPointAndMaintainDistance : BehaviourAbstract
	{
		/// <summary>
		/// The altitude to keep, in metres above sea level.
		/// </summary>
		public Var<float> PreferredAltitude { get; } = new Var<float>(100f);

		/// <summary>
		/// Sets the goal Distance metres from the target, on the flat line from the target to the
		/// platform, at the preferred altitude and facing the target, then steers there.
		/// </summary>
		public Var<float> Distance { get; } = new Var<float>(400f);

		public override bool Move(IAdjustment adjustment, IManoeuvre manoeuvre, SteerPoint p, TargetPositionInfo target, AiDisplayOptions display)
		{
			if (C == null || target == null || !target.Valid)
			{
				return false;
			}
			p.OurPos = C.CentreOfMass;
			Vector3 fromTarget = Flat(p.OurPos - target.Position);
			if (fromTarget.sqrMagnitude < 0.01f)
			{
				fromTarget = -Flat(C.Forward);
			}
			Vector3 goal = target.Position + fromTarget.normalized * Distance.Us;
			goal.y = PreferredAltitude.Us;
			Vector3 facing = Flat(target.Position - goal);
			if (facing.sqrMagnitude > 0.01f)
			{
				p.RotationToEndOn = Quaternion.LookRotation(facing);
			}
			if (adjustment != null)
			{
				goal = adjustment.Adjust(p, null, new[] { new PointWeight(goal, 1f) });
			}
			float distance = (goal - p.OurPos).magnitude;
			p.SetGoal(goal, distance, distance > 50f);
			manoeuvre.GoHere(p);
			return true;
		}

		private static Vector3 Flat(Vector3 v)
		{
			return new Vector3(v.x, 0f, v.z);
		}
	}
}
