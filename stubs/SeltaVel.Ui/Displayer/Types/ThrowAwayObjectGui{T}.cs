// Replacement for the framework's ThrowAwayObjectGui, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer.Types
{
	/// <summary>A GUI made for one subject and dropped when closed.</summary>
	public abstract class ThrowAwayObjectGui<T> : GuiAbstractBase
	{
		public T _focus;

		protected ThrowAwayObjectGui()
		{
		}

		protected ThrowAwayObjectGui(T focus)
		{
			_focus = focus;
		}
	}
}
