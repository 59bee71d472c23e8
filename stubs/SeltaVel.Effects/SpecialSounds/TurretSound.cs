// Replacement for the framework's TurretSound, written from its callers: it plays nothing.
namespace SeltaVel.Effects.SpecialSounds
{
	/// <summary>
	/// The shared sound of turning turrets; me is the one instance.
	/// </summary>
	public class TurretSound : SpecialSound
	{
		public static readonly TurretSound me = new TurretSound();
	}
}
