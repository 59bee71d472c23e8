// Replacement for the framework's CJESound, written from its callers: it plays nothing.
namespace SeltaVel.Effects.SpecialSounds
{
	/// <summary>
	/// The shared sound of custom jet engines; me is the one instance.
	/// </summary>
	public class CJESound : SpecialSound
	{
		public static readonly CJESound me = new CJESound();
	}
}
