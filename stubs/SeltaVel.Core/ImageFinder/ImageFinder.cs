// Replacement for the framework's ImageFinder (finds an image's texture by its #hash), written from its callers.
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
	public static class ImageFinder
	{
		public static bool GetImage(string hash, out Texture2D texture, bool logIfMissing = true)
		{
			IImage image;
			if (AssetFinder<IImageSource, IImage>.Find(hash, out image) && image.Texture != null)
			{
				texture = image.Texture;
				return true;
			}
			if (logIfMissing)
			{
				AdvLogger.LogWarning("No image found for " + hash);
			}
			texture = null;
			return false;
		}
	}
}
