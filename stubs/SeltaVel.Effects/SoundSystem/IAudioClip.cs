// Replacement for the framework's IAudioClip, written from its callers.
using UnityEngine;

namespace SeltaVel.Effects.SoundSystem
{
	/// <summary>
	/// Something that holds a sound clip to play.
	/// </summary>
	public interface IAudioClip
	{
		AudioClip AudioClip { get; }
	}
}
