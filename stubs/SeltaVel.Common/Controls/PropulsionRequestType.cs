// Replacement for the framework's PropulsionRequestType, written from its callers.

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// Where a request for drive came from.
	/// </summary>
	public enum PropulsionRequestType
	{
		Default,
		Axial,
		Local,
		ControlSurface,
		Control,
		Stabilisation,
		Actual
	}
}
