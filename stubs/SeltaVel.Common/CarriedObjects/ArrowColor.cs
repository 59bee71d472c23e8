// Replacement for the framework's ArrowColor, written from its callers.

namespace SeltaVel.Common.CarriedObjects
{
	public enum ArrowColor
	{
		green,
		red,
		white,
		White,
		Blue
	}
}
