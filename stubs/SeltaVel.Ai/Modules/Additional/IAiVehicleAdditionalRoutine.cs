// Replacement for the framework's IAiVehicleAdditionalRoutine, written from its callers.
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ai.Modules.Additional
{
	/// <summary>
	/// An additional AI routine of a vehicle (thruster balance, sailing, water start...), which the
	/// player switches on and off.
	/// </summary>
	public interface IAiVehicleAdditionalRoutine
	{
		RoutineIdentity OurId { get; }

		Var<Guid> IconGuid { get; }

		VarBool Enabled { get; }

		IConsoleUi LaunchUi(GuiActivateType activationType);
	}
}
