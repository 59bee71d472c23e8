// Replacement for the framework's BehaviourCircleAtDistance, written from its callers.
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Behaviour
{
	/// <summary>
	/// Circles the target at a set distance: it heads for a point on the circle a little ahead of where it is.
	/// </summary>
	public class BehaviourCircleAtDistance : BehaviourAbstract
	{
		public const float LeadAngle = 30f;

		/// <summary>
		/// The altitude to keep, measured as AltitudeType says.
		/// </summary>
		public Var<float> PreferredAltitude { get; } = new Var<float>(100f);

		public Var<AltitudeOptions> AltitudeType { get; } = new Var<AltitudeOptions>(AltitudeOptions.AboveSeaLevel);

		public Var<float> Distance { get; } = new Var<float>(500f);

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
				fromTarget = Vector3.forward;
			}
			Vector3 ahead = Quaternion.AngleAxis(LeadAngle, Vector3.up) * fromTarget.normalized;
			Vector3 goal = target.Position + ahead * Distance.Us;
			goal.y = AltitudeType.Us == AltitudeOptions.OffsetFromBestOptionForStability ? p.OurPos.y + PreferredAltitude.Us : PreferredAltitude.Us;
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
