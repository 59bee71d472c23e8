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

		/// <summary>Shows this GUI for the given subject.</summary>
		public bool ActivateGui(T focus, GuiActivateType activateType = GuiActivateType.Standard)
		{
			_focus = focus;
			return ActivateGui(activateType);
		}
	}
}
