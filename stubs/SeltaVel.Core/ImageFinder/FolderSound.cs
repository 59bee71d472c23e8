// Replacement for the framework's sound asset read from a folder, written from its callers.
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
	public class FolderSound : ISound
	{
		public FolderSound(string hash, AudioClip clip)
		{
			Hash = hash;
			AudioClip = clip;
		}

		public string Hash { get; }

		public AudioClip AudioClip { get; }
	}
}
