// Replacement for the framework's LaserSound, written from its callers: it plays nothing.
namespace SeltaVel.Effects.SpecialSounds
{
	/// <summary>
	/// The shared sound of continuous lasers; me is the one instance.
	/// </summary>
	public class LaserSound : SpecialSound
	{
		public static readonly LaserSound me = new LaserSound();
	}
}
