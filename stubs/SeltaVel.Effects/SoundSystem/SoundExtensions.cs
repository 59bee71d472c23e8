// Replacement for the framework's SoundExtensions, written from its callers.
using SeltaVel.Modding;
using SeltaVel.Modding.Types.Helpful;
using UnityEngine;

namespace SeltaVel.Effects.SoundSystem
{
	/// <summary>
	/// Makes sound requests from the sounds an item names.
	/// </summary>
	public static class SoundExtensions
	{
		/// <summary>
		/// A request for the item's sound at the given index, played at a place; null when there is
		/// no such sound or its clip is not loaded.
		/// </summary>
		public static SoundRequest CreateSoundRequest(this SoundClipReferencecCollection sounds, int index, Vector3 position)
		{
			if (sounds == null || index < 0 || index >= sounds.SoundCount || Configured.i == null)
			{
				return null;
			}
			bool found;
			AudioClipDefinition clip = Configured.i.AudioClips.Find(sounds.Sounds[index].SoundReference, out found);
			return found ? new SoundRequest(clip, position) : null;
		}
	}
}
