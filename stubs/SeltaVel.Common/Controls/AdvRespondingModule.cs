// Replacement for the framework's AdvRespondingModule, written from its callers.
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;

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
		/// Asks for the drive that the construct's control axes call for, each weighted by this module's scale for it.
		/// </summary>
		public void TakeControls(ControlInputs inputs)
		{
			float drive = MainScale.Us * inputs.GetDrive(Drive.Main)
				+ ForwardScale.Us * inputs.Axis(ControlType.ThrustForward, ControlType.ThrustBackward)
				+ UpScale.Us * inputs.Axis(ControlType.ThrustUp, ControlType.ThrustDown)
				+ YawScale.Us * inputs.Axis(ControlType.YawRight, ControlType.YawLeft)
				+ PitchScale.Us * inputs.Axis(ControlType.PitchUp, ControlType.PitchDown)
				+ RollScale.Us * inputs.Axis(ControlType.RollRight, ControlType.RollLeft);
			if (drive != 0f)
			{
				Request.AddRequest(drive, PropulsionRequestType.Control);
			}
		}
	}
}
