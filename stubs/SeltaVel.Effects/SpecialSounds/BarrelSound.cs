// Replacement for the framework's BarrelSound, written from its callers: it plays nothing.
namespace SeltaVel.Effects.SpecialSounds
{
	/// <summary>
	/// The shared sound of turning gun barrels; me is the one instance.
	/// </summary>
	public class BarrelSound : SpecialSound
	{
		public static readonly BarrelSound me = new BarrelSound();
	}
}
