// Replacement for the framework's ColorScheme, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.ButtonsAndBars
{
	/// <summary>The colours of a dot: normal, and when the mouse is over it.</summary>
	public class ColorScheme
	{
		public static readonly ColorScheme White = new ColorScheme(Color.white, Color.grey);

		public static readonly ColorScheme Red = new ColorScheme(Color.red, new Color(1f, 0.5f, 0.5f));

		public static readonly ColorScheme Green = new ColorScheme(Color.green, new Color(0.5f, 1f, 0.5f));

		public static readonly ColorScheme Cyan = new ColorScheme(Color.cyan, new Color(0.5f, 1f, 1f));

		public Color Normal = Color.white;

		public Color MouseOver = Color.grey;

		public ColorScheme()
		{
		}

		public ColorScheme(Color normal, Color mouseOver)
		{
			Normal = normal;
			MouseOver = mouseOver;
		}
	}
}
