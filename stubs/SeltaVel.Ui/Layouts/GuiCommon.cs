// Replacement for the framework's GuiCommon, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>Common immediate-mode controls. The stand-in GUI draws nothing and no button is pressed.</summary>
	public static class GuiCommon
	{
		/// <summary>A tab button; its action runs when it is pressed, which on the stand-in GUI does not happen.</summary>
		public static bool SubTabButton(string text, bool selected, Action onPress, IToolTip toolTip = null)
		{
			return false;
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
