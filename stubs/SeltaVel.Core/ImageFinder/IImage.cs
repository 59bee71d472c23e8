// Replacement for the framework's IImage (an image asset found by its #hash), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
	public interface IImage
	{
		string Hash { get; }

		Texture2D Texture { get; }
	}
}
