// Replacement for the framework's ControlSetChoice, written from its callers.

namespace SeltaVel.Common.Controls.Uis
{
	public enum ControlSetChoice
	{
		WaterOnly,
		AirOnly,
		Fortress,
		Complex,
		Thruster,
		SpinBlock
	}
}
