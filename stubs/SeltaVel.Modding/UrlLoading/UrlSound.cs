// Replacement for the framework's UrlSound, written from its callers: there is no network here,
// so no sound ever arrives.
using System;
using UnityEngine;

namespace SeltaVel.Modding.UrlLoading
{
	/// <summary>
	/// A sound fetched from a web address. The address is kept; with the network closed the fetch
	/// fails, so Asset stays empty and fnOnDownload is not called.
	/// </summary>
	public class UrlSound
	{
		public Action<AudioClip> fnOnDownload;

		public string Url { get; private set; }

		public AudioClip Asset { get; private set; }

		public void SetUrl(string url, bool forceReload = false)
		{
			if (url == Url && !forceReload)
			{
				return;
			}
			Url = url;
			Asset = null;
		}

		public void DestroyImage()
		{
			Asset = null;
		}
	}
}
