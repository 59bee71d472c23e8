// Replacement for the framework's IVibrationRequirements, written from its callers.

namespace SeltaVel.Common.Vibrations
{
	/// <summary>
	/// What a construct offers the vibration module; the constructs name it among their interfaces and nothing more is asked of them here.
	/// </summary>
	public interface IVibrationRequirements
	{
	}
}
