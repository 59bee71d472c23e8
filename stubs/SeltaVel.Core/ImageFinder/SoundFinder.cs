// Replacement for the framework's SoundFinder (makes a sound request from a sound's #hash), written from its callers.
using System.Collections.Generic;
using SeltaVel.Effects.SoundSystem;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
	public class SoundFinder
	{
		static readonly Dictionary<string, ISound> Cache = new Dictionary<string, ISound>();
		static readonly object Sync = new object();

		/// <summary>A request to play the sound of the hash at the position; null when no source has that sound.</summary>
		public SoundRequest GetRequest(Vector3 position, string hash)
		{
			ISound sound;
			if (!Find(hash, out sound))
			{
				return null;
			}
			return new SoundRequest(sound, position);
		}

		/// <summary>Looks the hash's sound up now and keeps it for later requests.</summary>
		public static void CacheTag(string hash)
		{
			ISound sound;
			if (AssetFinder<ISoundSource, ISound>.Find(hash, out sound))
			{
				lock (Sync)
				{
					Cache[hash] = sound;
				}
			}
		}

		static bool Find(string hash, out ISound sound)
		{
			lock (Sync)
			{
				if (Cache.TryGetValue(hash, out sound) && AssetFinder<ISoundSource, ISound>.HashChanger.Alter(hash) == hash)
				{
					return true;
				}
			}
			return AssetFinder<ISoundSource, ISound>.Find(hash, out sound);
		}
	}
}
