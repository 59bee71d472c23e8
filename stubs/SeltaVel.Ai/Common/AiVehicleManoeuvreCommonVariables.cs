// Replacement for the framework's AiVehicleManoeuvreCommonVariables, written from its callers.
using SeltaVel.Core.Control;

namespace SeltaVel.Ai.Common
{
	/// <summary>
	/// The controllers every manoeuvre of a vehicle's AI shares: for yaw, roll, pitch, hover,
	/// forward and backward, and strafe.
	/// </summary>
	public class AiVehicleManoeuvreCommonVariables
	{
		public VariableControllerMaster YawControl { get; } = new VariableControllerMaster(1u);

		public VariableControllerMaster RollControl { get; } = new VariableControllerMaster(2u);

		public VariableControllerMaster PitchControl { get; } = new VariableControllerMaster(3u);

		public VariableControllerMaster HoverControl { get; } = new VariableControllerMaster(4u);

		public VariableControllerMaster ForwardBackwardControl { get; } = new VariableControllerMaster(5u);

		public VariableControllerMaster StrafeControl { get; } = new VariableControllerMaster(6u);
	}
}
