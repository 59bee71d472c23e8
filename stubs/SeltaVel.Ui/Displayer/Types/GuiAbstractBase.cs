// Replacement for the framework's GuiAbstractBase, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SeltaVel.Ui.Displayer;
using SeltaVel.Core.Timing;

namespace SeltaVel.Ui.Displayer.Types
{
	/// <summary>A GUI that can be activated and deactivated; while active the displayer keeps it and
	/// calls its per-frame members. The stand-in GUI draws nothing.</summary>
	public abstract class GuiAbstractBase : IGui_GuiSystem
	{
		private GuiSettings _guiSettings;

		public GuiSettings GuiSettings
		{
			get
			{
				if (_guiSettings == null)
				{
					_guiSettings = new GuiSettings();
					SetGuiSettings();
				}
				return _guiSettings;
			}
		}

		public bool MenuActive { get; private set; }

		public GuiActivateType LastActivateType { get; private set; }

		/// <summary>Whether the displayer shows this GUI or keeps it stacked under another.</summary>
		public bool MenuActiveOrInStack => GuiDisplayer.GetSingleton().IsShowingOrInStack(this);

		public virtual bool ActivateGui(GuiActivateType activateType = GuiActivateType.Standard)
		{
			if (MenuActive)
			{
				return false;
			}
			LastActivateType = activateType;
			MenuActive = true;
			GuiDisplayer.GetSingleton().Register(this);
			OnActivateGui();
			return true;
		}

		/// <summary>
		/// Closes the shown GUI of this same kind when there is one, otherwise shows this one; true when this
		/// one is now shown.
		/// </summary>
		public bool ActivateGuiToggle(GuiActivateType activateType = GuiActivateType.Standard)
		{
			GuiAbstractBase shown = GuiDisplayer.GetSingleton().ActiveGuis.FirstOrDefault(g => g.GetType() == GetType()) as GuiAbstractBase;
			if (shown != null)
			{
				shown.DeactivateGui(GuiDeactivateType.Standard);
				return false;
			}
			return ActivateGui(activateType);
		}

		/// <summary>Closes this GUI when it is shown, otherwise shows it; true when it is now shown.</summary>
		public bool ToggleGui()
		{
			if (MenuActive)
			{
				DeactivateGui(GuiDeactivateType.Standard);
				return false;
			}
			return ActivateGui(GuiActivateType.Standard);
		}

		public virtual void DeactivateGui(GuiDeactivateType deactivateType = GuiDeactivateType.Standard)
		{
			if (!MenuActive)
			{
				return;
			}
			MenuActive = false;
			GuiDisplayer.GetSingleton().Unregister(this);
			OnDeactivateGui();
		}

		public virtual void SetGuiSettings()
		{
		}

		/// <summary>The HUD button that opens this GUI, if it has one.</summary>
		public virtual SeltaVel.Ui.Elements.UiDef GetUiDef()
		{
			return null;
		}

		public virtual void OnActivateGui()
		{
		}

		public virtual void OnDeactivateGui()
		{
		}

		public virtual void OnGui()
		{
		}

		public virtual void UpdateWhenActive(ITimeStep t)
		{
		}

		public virtual void FixedUpdateWhenActive(ITimeStep t)
		{
		}

		public virtual void LateUpdateWhenActive()
		{
		}

		public virtual void EscapePressed()
		{
			DeactivateGui(GuiDeactivateType.Standard);
		}

		protected virtual void OnRisenOutOfStack()
		{
		}

		protected virtual void OnFallenIntoStack()
		{
		}

		void IGui_GuiSystem.FallenIntoStack()
		{
			OnFallenIntoStack();
		}

		void IGui_GuiSystem.RisenOutOfStack()
		{
			OnRisenOutOfStack();
		}

		void IGui_GuiSystem.ClosureOfOtherSimultaneousUi()
		{
		}
	}
}
