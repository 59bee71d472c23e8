// Replacement for the framework's FtdAerialMovement, written from its callers.
using SeltaVel.Ai.ConstructableSpecific;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Core.Control;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Manoeuvre.Examples.Ftd
{
	/// <summary>
	/// Flies an aircraft at full thrust towards the goal, its height kept between the minimum altitude
	/// and the cruise altitude and climbed or dived to no steeper than the pitch limit. The way to the
	/// goal is taken into the aircraft's own axes: it pitches toward it in its up/forward plane (against the horizon unless banked) and yaws
	/// toward it out of that plane. Once the heading error passes the upper turn angle it banks (above its lowest altitude), at the
	/// extreme roll angle less as its flight path falls below the pitch its height asks (banked, its cruise altitude's) and as it
	/// comes down to its lowest altitude, and steers its nose onto the way it
	/// flies (seen from above, from the movement of its centre of mass) at that pitch: the bank turns it, the pull follows the
	/// turn. Above its lowest altitude, or banked, the nose is asked no more than 10° above its flight path. Once
	/// within the order-reached distance of the goal it flies on, turning back for it beyond the wander distance. The
	/// heading can be measured along the velocity (worked out from the movement of the centre of
	/// mass) instead of the nose.
	/// </summary>
	[AiManoeuvre("###AI_Modules_Manoeuvre_FtdAerialMovementUI.Attribute_Plane", "e5968a61-59a3-428b-87f4-ef9fff7fc1b3", "Plane", "Flies an aircraft at the goal, yawing and rolling into turns.", RoutineUsage.Vehicles)]
	public class FtdAerialMovement : ManoeuvreAbstract
	{
		public const float PitchLimit = 40f;

		private Vector3 _lastCentreOfMass;
		private bool _hasLastCentreOfMass;
		private Vector3 _moved;
		private bool _wandering;
		private Vector3 _wanderAround;

		/// <summary>Heading errors (degrees): turning starts past the lower one, rolling to turn past the upper one.</summary>
		public VarVector2Pair AngleBeforeTurnAndRollUse { get; } = new VarVector2Pair(new Vector2(10f, 60f), 1f);

		/// <summary>The most the aircraft banks in a turn, in degrees.</summary>
		public Var<float> RollToExtremeAngle { get; } = new Var<float>(60f);

		/// <summary>The lowest altitude flown and the cruising altitude, in metres.</summary>
		public VarVector2Pair MinimumAndCruiseAltitude { get; } = new VarVector2Pair(new Vector2(50f, 200f), 1f);

		public Var<bool> IsUsingVelocityInsteadOfForward { get; } = new Var<bool>(false);

		protected override bool UsesVelocityInsteadOfForward
		{
			get { return IsUsingVelocityInsteadOfForward.Us; }
		}

		/// <summary>Within this distance (metres) of the goal it counts as reached.</summary>
		public Var<float> OrderReachedThreshold { get; } = new Var<float>(100f);

		/// <summary>How far (metres) it flies on from a goal it has reached before turning back for it.</summary>
		public Var<float> WanderDistance { get; } = new Var<float>(500f);

		public override IConsoleUi LaunchUi(GuiActivateType activationType)
		{
			FtdAerialMovementUi ui = new FtdAerialMovementUi(this);
			ui.ActivateGui(activationType);
			return ui;
		}

		protected override void SteerHere(SteerPoint point)
		{
			Vector3 heading = C.Forward;
			Vector3 centre = C.CentreOfMass;
			if (_hasLastCentreOfMass && (centre - _lastCentreOfMass).sqrMagnitude > 0.0001f)
			{
				_moved = centre - _lastCentreOfMass;
			}
			if (IsUsingVelocityInsteadOfForward.Us && _moved.sqrMagnitude > 0f)
			{
				heading = _moved;
			}
			_lastCentreOfMass = centre;
			_hasLastCentreOfMass = true;

			Vector3 goal = point.GamePos;
			goal.y = Mathf.Clamp(goal.y, MinimumAndCruiseAltitude.Lower, MinimumAndCruiseAltitude.Upper);
			Vector3 toGoal = goal - point.OurPos;
			Vector3 flat = new Vector3(toGoal.x, 0f, toGoal.z);
			Vector3 flatHeading = new Vector3(heading.x, 0f, heading.z);
			if (flat.magnitude < OrderReachedThreshold.Us)
			{
				_wandering = true;
				_wanderAround = goal;
			}
			else if (_wandering && (flat.magnitude > WanderDistance.Us || new Vector2(goal.x - _wanderAround.x, goal.z - _wanderAround.z).magnitude > OrderReachedThreshold.Us))
			{
				_wandering = false;
			}
			if (_wandering && flatHeading.sqrMagnitude > 0f)
			{
				// An aircraft cannot stop: once at the goal it flies on, and turns back for it beyond the wander distance.
				Vector3 ahead = flatHeading.normalized * WanderDistance.Us;
				goal = new Vector3(point.OurPos.x + ahead.x, goal.y, point.OurPos.z + ahead.z);
				toGoal = goal - point.OurPos;
				flat = new Vector3(toGoal.x, 0f, toGoal.z);
			}
			C.MakeRequest(AiControlType.ThrustForward, 1f);

			float azimuth = 0f;
			if (flat.sqrMagnitude > 0f && flatHeading.sqrMagnitude > 0f)
			{
				azimuth = Vector3.SignedAngle(flatHeading, flat, Vector3.up);
			}
			// The pitch the goal asks (banked, its cruise altitude: it climbs a bit whilst turning), climbing or diving no steeper than
			// the pitch limit, and the way it flies.
			// Below its lowest altitude (taking off) it does not bank: it yaws and climbs.
			bool banking = Mathf.Abs(azimuth) > AngleBeforeTurnAndRollUse.Upper && point.OurPos.y > MinimumAndCruiseAltitude.Lower;
			float wantedPitch = Mathf.Clamp(Mathf.Atan2(banking ? MinimumAndCruiseAltitude.Upper - point.OurPos.y : toGoal.y, Mathf.Max(flat.magnitude, 1f)) * Mathf.Rad2Deg, -PitchLimit, PitchLimit) * Mathf.Deg2Rad;
			Vector3 flying = new Vector3(_moved.x, 0f, _moved.z).sqrMagnitude > 0.0001f ? new Vector3(_moved.x, 0f, _moved.z) : flatHeading;
			float climb = Mathf.Atan2(_moved.y, flying.magnitude);
			float belowWanted = (wantedPitch - climb) * Mathf.Rad2Deg;
			float wantedRoll = 0f;
			if (banking)
			{
				// Banked, the wings hold less of the weight: it banks less as its flight path falls below the pitch its height asks
				// (none 20° below it), and as it comes down from its cruise altitude (none at its lowest).
				float aboveLowest = (point.OurPos.y - MinimumAndCruiseAltitude.Lower) / Mathf.Max(MinimumAndCruiseAltitude.Upper - MinimumAndCruiseAltitude.Lower, 1f);
				wantedRoll = RollToExtremeAngle.Us * Mathf.Sign(azimuth) * Mathf.Clamp01(Mathf.Min(1f - belowWanted / 20f, aboveLowest));
			}
			// A positive wanted roll is a bank to the right; the construct's roll is positive banked to the left.
			Steer(Common?.RollControl, wantedRoll, -C.Roll.FDeg, 30f, 1f, AiControlType.RollRight, AiControlType.RollLeft);

			// The lift goes with the speed whatever the angle of attack, so once flying (and banked) the nose is asked no more than 10°
			// above the way it flies. Banked, the lift turns that way whatever the nose does: it keeps its nose on it (seen from above),
			// so the pull follows the turn and the rudder, up and down in a bank, holds the nose at the pitch its height asks.
			float nosePitch = banking || point.OurPos.y > MinimumAndCruiseAltitude.Lower ? Mathf.Min(wantedPitch, climb + 10f * Mathf.Deg2Rad) : wantedPitch;
			Vector3 way = (banking ? flying.normalized : flat.sqrMagnitude > 0f ? flat.normalized : flatHeading.normalized) * Mathf.Cos(nosePitch) + Vector3.up * Mathf.Sin(nosePitch);
			Quaternion toLocal = Quaternion.Inverse(Quaternion.LookRotation(heading, C.SafeRotation * Vector3.up));
			Vector3 local = toLocal * way;
			// Not banking, the pitch is asked against the horizon, so a goal off to the side does not read as up while it rolls level.
			float pitchError = banking ? Mathf.Atan2(local.y, local.z) * Mathf.Rad2Deg : (nosePitch - Mathf.Asin(Mathf.Clamp(heading.normalized.y, -1f, 1f))) * Mathf.Rad2Deg * Mathf.Cos(C.Roll.FDeg * Mathf.Deg2Rad);
			float yawError = Mathf.Atan2(local.x, new Vector2(local.y, local.z).magnitude) * Mathf.Rad2Deg;
			Steer(Common?.YawControl, yawError, 0f, Mathf.Max(AngleBeforeTurnAndRollUse.Lower, 1f), 0f, AiControlType.YawRight, AiControlType.YawLeft);
			Steer(Common?.PitchControl, pitchError, 0f, 30f, 1f, AiControlType.PitchUp, AiControlType.PitchDown);
		}

		/// <summary>
		/// Drives an axis towards the wanted angle (degrees): through the AI's control module for it
		/// while an AI PID block serves it, else in proportion to the error (full at plainScale degrees,
		/// none within the dead band).
		/// </summary>
		private void Steer(VariableControllerMaster control, float wanted, float now, float plainScale, float deadBand, AiControlType more, AiControlType less)
		{
			float drive;
			if (control != null && control.PidAvailability.Okay)
			{
				drive = control.NewMeasurement(wanted, now, GameTimer.Instance.TimeCache);
			}
			else
			{
				drive = Mathf.Abs(wanted - now) > deadBand ? (wanted - now) / plainScale : 0f;
			}
			if (drive > 0f)
			{
				C.MakeRequest(more, Mathf.Clamp01(drive));
			}
			else if (drive < 0f)
			{
				C.MakeRequest(less, Mathf.Clamp01(-drive));
			}
		}
	}

	/// <summary>
	/// The settings window of the plane manoeuvre.
	/// </summary>
	public class FtdAerialMovementUi : BaseRoutineUi<FtdAerialMovement>
	{
		public FtdAerialMovementUi(FtdAerialMovement focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = base.BuildInterface("Plane manoeuvre editor");
			ScreenSegmentStandard segment = window.Screen.CreateStandardSegment();
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<FtdAerialMovement>.Quick(_focus, 0f, 180f, 1f, M.m((FtdAerialMovement I) => I.AngleBeforeTurnAndRollUse.Lower), "Start turning when the angle deviation is over {0}°", (I, f) => I.AngleBeforeTurnAndRollUse.Lower = f));
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<FtdAerialMovement>.Quick(_focus, 0f, 180f, 1f, M.m((FtdAerialMovement I) => I.AngleBeforeTurnAndRollUse.Upper), "Roll to turn if angle deviation is over {0}°", (I, f) => I.AngleBeforeTurnAndRollUse.Upper = f));
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<FtdAerialMovement>.Quick(_focus, 0f, 180f, 1f, M.m((FtdAerialMovement I) => I.RollToExtremeAngle.Us), "Maximum roll angle {0}°", (I, f) => I.RollToExtremeAngle.Us = f));
			segment.AddInterpretter(SubjectiveToggle<FtdAerialMovement>.Quick(_focus, "Use velocity instead of forward", new ToolTip("Steer by the direction of travel instead of the nose"), (I, b) => I.IsUsingVelocityInsteadOfForward.Us = b, I => I.IsUsingVelocityInsteadOfForward.Us));
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<FtdAerialMovement>.Quick(_focus, 0f, 2000f, 10f, M.m((FtdAerialMovement I) => I.WanderDistance.Us), "Wander distance {0}m", (I, f) => I.WanderDistance.Us = f));
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<FtdAerialMovement>.Quick(_focus, 0f, 1000f, 10f, M.m((FtdAerialMovement I) => I.OrderReachedThreshold.Us), "Order complete distance {0}m", (I, f) => I.OrderReachedThreshold.Us = f));
			return window;
		}
	}
}
