// Replacement for the framework's GuiDisplayBase, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Ui.Displayer
{
	/// <summary>Keeps the GUIs that are active.</summary>
	public abstract class GuiDisplayBase
	{
		/// <summary>Whether the mouse is over a GUI element this frame; the stand-in GUI lays out no element, so none is.</summary>
		public static MouseOverGuiElementStatus MouseOverGuiElement;

		/// <summary>Whether GUIs are shown at all.</summary>
		public static bool displayGUIs = true;

		protected readonly List<GuiAbstractBase> _active = new List<GuiAbstractBase>();

		/// <summary>The GUIs shown, of either kind, in the order they were shown.</summary>
		protected readonly List<object> _shown = new List<object>();

		public IReadOnlyList<IGui_GuiSystem> ActiveGuis
		{
			get { return _active; }
		}

		/// <summary>Keeps the GUI shown; one of a swap set of its own (not Shared) takes the place of the shown GUIs of other sets, which are closed.</summary>
		public void Register(GuiAbstractBase gui)
		{
			if (gui.GuiSettings.SwapSet != enumGUISwapSets.Shared)
			{
				foreach (GuiAbstractBase shown in _active.ToArray())
				{
					if (shown != gui && shown.GuiSettings.SwapSet != gui.GuiSettings.SwapSet)
					{
						shown.DeactivateGui(GuiDeactivateType.Standard);
					}
				}
			}
			if (!_active.Contains(gui))
			{
				_active.Add(gui);
				_shown.Add(gui);
			}
		}

		public void Unregister(GuiAbstractBase gui)
		{
			_active.Remove(gui);
			_shown.Remove(gui);
		}

		public void CloseAllUis()
		{
			foreach (GuiAbstractBase gui in _active.ToArray())
			{
				gui.DeactivateGui(GuiDeactivateType.Standard);
			}
		}
	}
}
