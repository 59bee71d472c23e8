// Replacement for the framework's SingletonObjectGui, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer.Types
{
	/// <summary>A singleton GUI that shows one subject at a time.</summary>
	public abstract class SingletonObjectGui<T> : SingletonGui
	{
		public T _focus;

		/// <summary>Shows this GUI for the given subject.</summary>
		public bool ActivateGui(T focus, GuiActivateType activateType = GuiActivateType.Standard)
		{
			_focus = focus;
			return ActivateGui(activateType);
		}
	}
}
