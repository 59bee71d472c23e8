using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Behaviour.Examples.Ftd
{
	/// <summary>
	/// The aerial attack run. It flies at the target, passing over it at least FlyoverHeight above
	/// it; once nearer than the lower end of BombingRunRangeBracket it breaks away and flies on
	/// until it is beyond the upper end (or EngageOverrideTime has passed), then turns back for
	/// another pass. A run begins only beyond the upper end: a target first gained nearer than that it
	/// flies away from first, and so from a target it has passed by (abeam or behind) within it. With no target it makes for where it was spawned at the upper cruise altitude. Heights are kept within
	/// MinimumAndCruiseAltitude.
	/// </summary>
	[AiBehaviour("###AI_Modules_Behaviour_FtdAerialUI.Attribute_AerialBombing", "23c0085f-5daf-4056-856f-3afd3d6ecd3d", "Aerial bombing", "Fly at the target and over it, break away to a distance and turn back for another pass.", RoutineUsage.Vehicles)]
	public class FtdAerial : BehaviourAbstract
	{
		public const float LookAhead = 500f;

		private bool _breakingAway;
		private bool _engaged;
		private float _breakAwayTime;
		private Vector3 _breakAwayDirection;
		private bool _hasSpawnPoint;
		private Vector3 _spawnPoint;

		public VarVector2Pair MinimumAndCruiseAltitude { get; } = new VarVector2Pair(new Vector2(50f, 200f), 1f);

		/// <summary>Within the lower end (metres) it breaks away; beyond the upper end it begins the next run.</summary>
		public VarVector2Pair BombingRunRangeBracket { get; } = new VarVector2Pair(new Vector2(100f, 1000f), 10f);

		/// <summary>The longest time (seconds) spent breaking away before attacking again.</summary>
		public Var<float> EngageOverrideTime { get; } = new Var<float>(30f);

		/// <summary>The least height (metres) above the target when passing over it.</summary>
		public Var<float> FlyoverHeight { get; } = new Var<float>(50f);

		public override void ExternalMessage(MessageType type, float value)
		{
			if (type == MessageType.combatAltitude)
			{
				MinimumAndCruiseAltitude.Upper = value;
			}
		}

		public override IConsoleUi LaunchUi(GuiActivateType activationType)
		{
			FtdAerialUi ftdAerialUi = new FtdAerialUi(this);
			ftdAerialUi.ActivateGui(activationType);
			return ftdAerialUi;
		}

		public override bool Move(IAdjustment adjustment, IManoeuvre manoeuvre, SteerPoint p, TargetPositionInfo target, AiDisplayOptions display)
		{
			if (C == null || manoeuvre == null)
			{
				return false;
			}
			p.OurPos = C.CentreOfMass;
			if (!_hasSpawnPoint)
			{
				_spawnPoint = p.OurPos;
				_hasSpawnPoint = true;
			}
			Vector3 goal;
			if (target == null || !target.Valid)
			{
				// Idling (the card: "it will typically try to reach the last position it was ordered to, or the position it was spawned in at").
				_breakingAway = false;
				_engaged = false;
				goal = _spawnPoint;
				goal.y = MinimumAndCruiseAltitude.Upper;
				Messenger.Length = 0;
				Messenger.Append("No target: idling");
			}
			else
			{
				Vector3 toTarget = target.Position - p.OurPos;
				Vector3 flat = new Vector3(toTarget.x, 0f, toTarget.z);
				float distance = flat.magnitude;
				float now = Time.time;
				bool firstSight = !_engaged;
				_engaged = true;
				// A pass is over, too, once the target is abeam or behind within the upper end.
				bool passed = Vector3.Dot(flat, C.Forward) <= 0f;
				if (!_breakingAway && (distance < BombingRunRangeBracket.Lower || ((firstSight || passed) && distance <= BombingRunRangeBracket.Upper)))
				{
					_breakingAway = true;
					_breakAwayTime = now;
					// After a pass within the lower end it flies on over the target; from a target first gained, or passed by, it flies away.
					_breakAwayDirection = (distance > 0.01f ? flat / distance : Vector3.forward) * (firstSight || passed ? -1f : 1f);
				}
				else if (_breakingAway && (distance > BombingRunRangeBracket.Upper || now - _breakAwayTime > EngageOverrideTime.Us))
				{
					_breakingAway = false;
				}
				Messenger.Length = 0;
				if (_breakingAway)
				{
					goal = p.OurPos + _breakAwayDirection * LookAhead;
					goal.y = MinimumAndCruiseAltitude.Upper;
					Messenger.AppendFormat("Breaking away: {0:0}m from the target", distance);
				}
				else
				{
					goal = target.Position;
					goal.y = Mathf.Max(target.Position.y + FlyoverHeight.Us, MinimumAndCruiseAltitude.Lower);
					Messenger.AppendFormat("Attack run: {0:0}m to the target", distance);
				}
			}
			goal.y = Mathf.Clamp(goal.y, MinimumAndCruiseAltitude.Lower, Mathf.Max(MinimumAndCruiseAltitude.Lower, MinimumAndCruiseAltitude.Upper));
			if (adjustment != null)
			{
				goal = adjustment.Adjust(p, null, new[] { new PointWeight(goal, 1f) });
			}
			float goalDistance = (goal - p.OurPos).magnitude;
			p.SetGoal(goal, goalDistance, goalDistance > 50f);
			manoeuvre.GoHere(p);
			return true;
		}
	}
}
