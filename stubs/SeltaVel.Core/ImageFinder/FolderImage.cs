// Replacement for the framework's image asset read from a folder, written from its callers.
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
	public class FolderImage : IImage
	{
		public FolderImage(string hash, Texture2D texture)
		{
			Hash = hash;
			Texture = texture;
		}

		public string Hash { get; }

		public Texture2D Texture { get; }
	}
}
