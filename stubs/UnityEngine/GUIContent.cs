// Stand-in for the engine's GUIContent, written from its callers: a text, image and tooltip.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIContent
	{
		public GUIContent()
			: this("", null, "")
		{
		}

		public GUIContent(string text)
			: this(text, null, "")
		{
		}

		public GUIContent(Texture image)
			: this("", image, "")
		{
		}

		public GUIContent(string text, Texture image)
			: this(text, image, "")
		{
		}

		public GUIContent(string text, string tooltip)
			: this(text, null, tooltip)
		{
		}

		public GUIContent(Texture image, string tooltip)
			: this("", image, tooltip)
		{
		}

		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}

		public GUIContent(GUIContent src)
			: this(src.text, src.image, src.tooltip)
		{
		}

		/// <summary>
		/// A fresh instance on each read here; Unity's none is one shared static object.
		/// </summary>
		public static GUIContent none
		{
			get { return new GUIContent(""); }
		}

		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; }
	}
}
