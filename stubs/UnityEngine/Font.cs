// Stand-in for the engine's Font, written from its callers: a named font that draws nothing.
using System;

namespace UnityEngine
{
	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public Material material { get; set; }
		public int fontSize { get { return 16; } }
		public int lineHeight { get { return 19; } }
		public bool dynamic { get { return true; } }
		public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
		/// <summary>
		/// Always empty here; Unity lists the fonts installed on the system.
		/// </summary>
		public static string[] GetOSInstalledFontNames() { return new string[0]; }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		public bool HasCharacter(char c) { return true; }
	}
}
