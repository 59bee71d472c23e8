// Replacement for the framework's ISound (a sound asset found by its #hash), written from its callers.
using SeltaVel.Effects.SoundSystem;

namespace SeltaVel.Core.ImageFinder
{
	public interface ISound : IAudioClip
	{
		string Hash { get; }
	}
}
