using System;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The player's own flag art: where the small and large images come from, whether to use them,
	/// and the images themselves once fetched.
	/// </summary>
	public class CustomisationFlags
	{
		public bool UseOwnFlags;

		public string WebSourceSmall = string.Empty;

		public string WebSourceLarge = string.Empty;

		/// <summary>
		/// Called each time a new image has arrived.
		/// </summary>
		public event Action OnDownloadFinish;

		[JsonIgnore]
		public Texture2D EmblemSmall { get; private set; }

		[JsonIgnore]
		public Texture2D EmblemLarge { get; private set; }

		public void SetWebSourceSmall(string source)
		{
			WebSourceSmall = source ?? string.Empty;
			EmblemSmall = Fetch(WebSourceSmall);
			Finished();
		}

		public void SetWebSourceLarge(string source)
		{
			WebSourceLarge = source ?? string.Empty;
			EmblemLarge = Fetch(WebSourceLarge);
			Finished();
		}

		/// <summary>
		/// Fetches both images again from their sources, as after loading the profile.
		/// </summary>
		public void Refresh()
		{
			EmblemSmall = Fetch(WebSourceSmall);
			EmblemLarge = Fetch(WebSourceLarge);
			Finished();
		}

		/// <summary>
		/// An image for a source, or null when there is no source. The network is not reached, so a
		/// source stands for a blank image of the flag's size.
		/// </summary>
		private static Texture2D Fetch(string source)
		{
			if (string.IsNullOrEmpty(source))
			{
				return null;
			}
			return new Texture2D(2, 2);
		}

		private void Finished()
		{
			if (OnDownloadFinish != null)
			{
				OnDownloadFinish();
			}
		}
	}
}
