// Replacement for the framework's GUIBar, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>A bar filled to a fraction with text on it; the stand-in GUI draws nothing.</summary>
	public class GUIBar
	{
		public float LastFraction { get; private set; }

		public string LastText { get; private set; }

		public void DrawBarLayout(float fraction, string text)
		{
			LastFraction = Mathf.Clamp01(fraction);
			LastText = text;
		}

		public void DrawBarTxt(Rect rect, float fraction, string text, GUIStyle filled, GUIStyle empty, Color color)
		{
			LastFraction = Mathf.Clamp01(fraction);
			LastText = text;
		}
	}
}
