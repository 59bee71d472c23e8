// Replacement for the framework's MissileSound, written from its callers: it plays nothing.
namespace SeltaVel.Effects.SpecialSounds
{
	/// <summary>
	/// The shared sound of missiles in flight; me is the one instance.
	/// </summary>
	public class MissileSound : SpecialSound
	{
		public static readonly MissileSound me = new MissileSound();
	}
}
