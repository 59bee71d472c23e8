// Replacement for the framework's ButtonShape, written from its callers.

namespace SeltaVel.Common.CarriedObjects
{
	public class ButtonShape
	{
	}
}
