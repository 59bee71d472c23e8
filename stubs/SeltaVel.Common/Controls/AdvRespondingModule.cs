// Replacement for the framework's AdvRespondingModule, written from its callers.
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// A responding module that takes its drive from the construct's control axes, each weighted by
	/// its own scale, and from stimuli.
	/// </summary>
	public class AdvRespondingModule : RespondingModule
	{
		public AdvRespondingModule(uint uniqueId) : base(uniqueId)
		{
		}

		public Orientations OrientationWithRespectToConstruct { get; set; }

		public AvailablePresets Presets { get; set; }

		public AdvStimuliiModule OptionalControlModule { get; set; }

		/// <summary>
		/// Asks for drive from a stimulus: positive directions push up, negative ones pull down.
		/// </summary>
		public void RunOnStimuls(StimulusDirection direction, float strength = 1f)
		{
			switch (direction)
			{
				case StimulusDirection.Positive:
				case StimulusDirection.Up:
				case StimulusDirection.Right:
				case StimulusDirection.Increase:
				case StimulusDirection.Increasing:
				case StimulusDirection.Forwards:
				case StimulusDirection.Scroll_Up:
					Request.AddRequest(strength, PropulsionRequestType.Control);
					break;
				case StimulusDirection.Negative:
				case StimulusDirection.Down:
				case StimulusDirection.Left:
				case StimulusDirection.Decrease:
				case StimulusDirection.Decreasing:
				case StimulusDirection.Backwards:
				case StimulusDirection.Scroll_Down:
					Request.AddRequest(-strength, PropulsionRequestType.Control);
					break;
				case StimulusDirection.Input:
					Request.AddRequest(strength, PropulsionRequestType.Actual);
					break;
			}
		}

		/// <summary>
		/// Asks for the drive that the construct's control axes call for, each answered as its response type has it and weighted by this module's scale for it.
		/// </summary>
		public void TakeControls(ControlInputs inputs)
		{
			// The construct's angular velocity in its own axes (rad/s): yawing right about y, pitching down about x, rolling left about z.
			Vector3 spin = User != null && User.MainConstruct != null ? User.MainConstruct.PartPhysicsRestricted.iVelocities.LocalAngularVelocityVector : Vector3.zero;
			float drive = MainScale.Us * inputs.GetDrive(Drive.Main)
				+ ForwardScale.Us * inputs.Axis(ControlType.ThrustForward, ControlType.ThrustBackward)
				+ UpScale.Us * inputs.Axis(ControlType.ThrustUp, ControlType.ThrustDown)
				+ YawScale.Us * Response(YawResponseType.Us, inputs.Axis(ControlType.YawRight, ControlType.YawLeft), spin.y)
				+ PitchScale.Us * Response(PitchResponseType.Us, inputs.Axis(ControlType.PitchUp, ControlType.PitchDown), -spin.x)
				+ RollScale.Us * Response(RollResponseType.Us, inputs.Axis(ControlType.RollRight, ControlType.RollLeft), -spin.z);
			if (drive != 0f)
			{
				Request.AddRequest(drive, PropulsionRequestType.Control);
			}
		}

		/// <summary>
		/// The share of an axis's scale asked for: its input as it is, or, matching angular velocity, the input taken as
		/// a rate of turn (full at one radian a second) less the rate the construct turns at now, so an axis held at
		/// nothing damps the turning and a full one turns at a bounded rate. The other types answer as a percentage.
		/// </summary>
		private static float Response(ResponseType type, float input, float rate)
		{
			if (type == ResponseType.MatchAngularVelocity)
			{
				return Mathf.Clamp(input - rate / MatchedRate, -1f, 1f);
			}
			return input;
		}

		/// <summary>The rate of turn (rad/s) a full input asks for, matching angular velocity.</summary>
		private const float MatchedRate = 1f;
	}
}
