// Replacement for the framework's GoodButton, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer
{
	/// <summary>A GUI button that also says whether the mouse is over it. It answers as the engine GUI's button does; the stand-in GUI reports no hovering.</summary>
	public static class GoodButton
	{
		/// <summary>Whether the mouse was over the button last drawn.</summary>
		public static bool mouseOver;

		public static bool Draw(Rect rect, GUIContent content, GUIStyle style)
		{
			mouseOver = false;
			return GUI.Button(rect, content, style);
		}
	}
}
