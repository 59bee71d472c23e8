// Replacement for the framework's UiPidType, written from its callers.

namespace SeltaVel.Ai.Uis
{
	public enum UiPidType
	{
		Pitch,
		Roll,
		Yaw,
		Forward,
		Strafe,
		Hover
	}
}
