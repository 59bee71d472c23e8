// Replacement for the framework's BehaviourBombingRun, written from its callers.
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Behaviour
{
	/// <summary>
	/// Flies over the target and on past it, then turns back for another run.
	/// </summary>
	public class BehaviourBombingRun : BehaviourAbstract
	{
		/// <summary>
		/// The altitude to keep, in metres above sea level.
		/// </summary>
		public Var<float> PreferredAltitude { get; } = new Var<float>(100f);

		public Var<float> Distance { get; } = new Var<float>(300f);

		public override bool Move(IAdjustment adjustment, IManoeuvre manoeuvre, SteerPoint p, TargetPositionInfo target, AiDisplayOptions display)
		{
			if (C == null || target == null || !target.Valid)
			{
				return false;
			}
			p.OurPos = C.CentreOfMass;
			Vector3 toTarget = Flat(target.Position - p.OurPos);
			Vector3 goal = target.Position;
			if (toTarget.magnitude < Distance.Us)
			{
				Vector3 onwards = toTarget.sqrMagnitude > 0.01f ? toTarget.normalized : Flat(C.Forward).normalized;
				goal = target.Position + onwards * Distance.Us * 2f;
			}
			goal.y = PreferredAltitude.Us;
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
