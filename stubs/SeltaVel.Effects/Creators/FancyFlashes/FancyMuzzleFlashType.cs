// Replacement for the framework's FancyMuzzleFlashType, written from its callers.
namespace SeltaVel.Effects.Creators.FancyFlashes
{
	/// <summary>
	/// The size class of a fancy muzzle flash.
	/// </summary>
	public enum FancyMuzzleFlashType
	{
		Standard,
		Tiny,
		Small,
		Light,
		Medium,
		Heavy
	}
}
