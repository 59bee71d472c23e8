// Replacement for the framework's AngleUnit (units an angle can be given in), written from its callers.
namespace SeltaVel.Core.Units
{
	public enum AngleUnit
	{
		Degrees,
		Radians
	}
}
