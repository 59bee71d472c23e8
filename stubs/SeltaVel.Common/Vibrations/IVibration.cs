// Replacement for the framework's IVibration, written from its callers.

namespace SeltaVel.Common.Vibrations
{
	public interface IVibration : IVibrationRestricted
	{
	}
}
