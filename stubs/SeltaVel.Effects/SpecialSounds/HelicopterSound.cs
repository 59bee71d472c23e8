// Replacement for the framework's HelicopterSound, written from its callers: it plays nothing.
namespace SeltaVel.Effects.SpecialSounds
{
	/// <summary>
	/// The shared sound of helicopter blades; me is the one instance.
	/// </summary>
	public class HelicopterSound : SpecialSound
	{
		public static readonly HelicopterSound me = new HelicopterSound();
	}
}
