// Replacement for the framework's SizeRequiredFinder, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>Works out the size a piece of GUI content needs in a style.</summary>
	public class SizeRequiredFinder
	{
		public readonly GUIStyle Style;

		public readonly GUIContent Content;

		public float XFactor = 1f;

		public SizeRequiredFinder(GUIStyle style, GUIContent content)
		{
			Style = style;
			Content = content;
		}

		/// <summary>The width the content needs.</summary>
		public float FindSize()
		{
			float width;
			float height;
			FindSizes(out width, out height);
			return width;
		}

		/// <summary>The width and height of the content: about half the font size a character, a line the font size and a half.</summary>
		public void FindSizes(out float width, out float height)
		{
			string text = Content == null || Content.text == null ? "" : Content.text;
			int fontSize = Style != null && Style.fontSize > 0 ? Style.fontSize : 14;
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			width = longest * fontSize * 0.5f * XFactor;
			height = lines.Length * fontSize * 1.5f;
		}
	}
}
