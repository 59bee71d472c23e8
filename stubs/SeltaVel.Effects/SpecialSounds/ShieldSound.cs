// Replacement for the framework's ShieldSound, written from its callers: it plays nothing.
namespace SeltaVel.Effects.SpecialSounds
{
	/// <summary>
	/// The shared sound of shields being hit; me is the one instance.
	/// </summary>
	public class ShieldSound : SpecialSound
	{
		public static readonly ShieldSound me = new ShieldSound();
	}
}
