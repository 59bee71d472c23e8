// Replacement for the framework's OpenUrl (opens web pages through whatever the game registers), written from its callers.
using System;
using UnityEngine;

namespace SeltaVel.Core.UnityCallbacks
{
	public static class OpenUrl
	{
		/// <summary>Opens a page; the bool forces the system browser. The game registers its way of opening pages here.</summary>
		public static event Action<string, bool> CallbackToOpen;

		/// <summary>The last page asked for.</summary>
		public static string LastUrl { get; private set; }

		public static void Open(string url, bool forceBrowser = false)
		{
			LastUrl = url;
			Action<string, bool> open = CallbackToOpen;
			if (open != null)
			{
				open(url, forceBrowser);
			}
			else
			{
				Application.OpenURL(url);
			}
		}
	}
}
