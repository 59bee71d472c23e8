// Replacement for the framework's IAssetSource (a place that sound or image assets are found in by their #hash), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.ImageFinder
{
	public interface IAssetSource<TAsset>
	{
		/// <summary>The name the source's assets are filed under.</summary>
		string Key { get; }

		bool Find(string hash, out TAsset asset);

		List<TAsset> GetAll();
	}
}
