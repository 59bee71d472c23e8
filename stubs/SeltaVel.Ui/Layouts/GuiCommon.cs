// Replacement for the framework's GuiCommon, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>Common immediate-mode controls, drawn with the engine's GUI (which draws nothing). A tab button is pressed
	/// by a click on its text; the other buttons are never pressed.</summary>
	public static class GuiCommon
	{
		/// <summary>A tab button; its action runs when it is pressed.</summary>
		public static bool SubTabButton(string text, bool selected, Action onPress, IToolTip toolTip = null)
		{
			if (!GUILayout.Button(text))
			{
				return false;
			}
			onPress();
			return true;
		}

		public static bool SubTabExitButton(string text, IToolTip toolTip = null)
		{
			return false;
		}

		/// <summary>An exit button that calls onPress when pressed; on the stand-in GUI it is never pressed.</summary>
		public static bool SubTabExitButton(string text, Action onPress, IToolTip toolTip = null)
		{
			return false;
		}

		public static bool DisplayCloseButton(Rect nextTo)
		{
			return false;
		}

		public static bool DisplayCloseButton(float x)
		{
			return false;
		}

		public static void DisplayCenteredMap(GUIContent content, GUIStyle style)
		{
		}

		/// <summary>A label centred on a map position, scaled for the camera height; nothing is drawn.</summary>
		public static void DisplayCenteredMap(GUIContent content, GUIStyle style, Vector2 position, float cameraHeight)
		{
		}
	}
}
