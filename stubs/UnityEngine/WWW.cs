// Stand-in for the engine's WWW, written from its callers: the network is not reachable, so every request ends at once with an error and no data.
using System;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url) { this.url = url; }
		public WWW(string url, byte[] postData) { this.url = url; }
		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return "Cannot reach " + url + ": no network."; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public Texture2D texture { get { return null; } }
		public Texture2D textureNonReadable { get { return null; } }
		public AudioClip GetAudioClip() { return null; }
		public void LoadImageIntoTexture(Texture2D texture) { }
		public override bool keepWaiting { get { return false; } }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}
}
