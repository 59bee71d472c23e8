// Replacement for the framework's CramSound, written from its callers: it plays nothing.
namespace SeltaVel.Effects.SpecialSounds
{
	/// <summary>
	/// The shared sound of CRAM cannons firing; me is the one instance.
	/// </summary>
	public class CramSound : SpecialSound
	{
		public static readonly CramSound me = new CramSound();
	}
}
