/*
 * A narrow view of a wheel module that exposes only its track setup data.
 */
using SeltaVel.Modding;

namespace SeltaVel.Blocks.Wheels
{
	public interface IWheelModuleRestricted : IRestrictedModuleInterface
	{
		WheelSetupData TrackData { get; }
	}
}
