// Replacement for the framework's GuiEventWrapper, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer
{
	/// <summary>Reads the mouse and keys for the GUIs. The stand-in has no input, so nothing is ever pressed.</summary>
	public class GuiEventWrapper
	{
		public bool CheckMouse(MouseButton button, MousePressType pressType)
		{
			return false;
		}

		/// <summary>Whether the key was pressed while the named text box had the focus.</summary>
		public bool CheckKeyPressInTextBox(KeyCode key, string textBoxName)
		{
			return false;
		}
	}
}
