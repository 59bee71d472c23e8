// Replacement for the framework's AiVehicleManoeuvreCommonVariables, written from its callers.
using SeltaVel.Ai.Interfaces;
using SeltaVel.Core.Control;

namespace SeltaVel.Ai.Common
{
	/// <summary>
	/// The controllers every manoeuvre of a vehicle's AI shares: for yaw, roll, pitch, hover,
	/// forward and backward, and strafe; the platform they steer, and whether the AI has it under
	/// control.
	/// </summary>
	public class AiVehicleManoeuvreCommonVariables
	{
		public VariableControllerMaster YawControl { get; } = new VariableControllerMaster(1u);

		public VariableControllerMaster RollControl { get; } = new VariableControllerMaster(2u);

		public VariableControllerMaster PitchControl { get; } = new VariableControllerMaster(3u);

		public VariableControllerMaster HoverControl { get; } = new VariableControllerMaster(4u);

		public VariableControllerMaster ForwardBackwardControl { get; } = new VariableControllerMaster(5u);

		public VariableControllerMaster StrafeControl { get; } = new VariableControllerMaster(6u);

		public IPlatformInterface PlatformInterface { get; set; }

		public AiCompliance Compliance { get; } = new AiCompliance();
	}
}
