// Replacement for the framework's MuzzleFlashType, written from its callers.
namespace SeltaVel.Effects.Creators.SimpleFlashes
{
	/// <summary>
	/// The look of a simple muzzle flash.
	/// </summary>
	public enum MuzzleFlashType
	{
		Standard,
		Half,
		Material,
		OneSmokeAndOneFlame,
		TwoByOne,
		View20,
		View30
	}
}
