// Replacement for the framework's SteamSound, written from its callers: it plays nothing.
namespace SeltaVel.Effects.SpecialSounds
{
	/// <summary>
	/// The shared sound of steam engines venting; me is the one instance.
	/// </summary>
	public class SteamSound : SpecialSound
	{
		public static readonly SteamSound me = new SteamSound();
	}
}
