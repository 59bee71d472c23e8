// Replacement for the framework's GuiDisplayer, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Timing;

namespace SeltaVel.Ui.Displayer
{
	/// <summary>The one displayer of GUIs.</summary>
	public class GuiDisplayer : GuiDisplayBase
	{
		private static GuiDisplayer _instance;

		public static GuiDisplayer GetSingleton()
		{
			return _instance ?? (_instance = new GuiDisplayer());
		}

		/// <summary>The displayer ticks the active GUIs with the game's frame events.</summary>
		private GuiDisplayer()
		{
			// UiOpen (a GUI is shown) is taken once a frame, before the player's input is read, so the key that closes
			// a GUI is not read as a key of play in the same frame (E closing the inventory would open it again).
			GameEvents.PrePreUpdateEvent.RegWithEvent(t => SeltaVel.Core.Constants.Get.UserInput.UiOpen = IsAnyGUIShowing());
			GameEvents.UpdateEvent.RegWithEvent(t =>
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					EscapePressed();
				}
				Tick(gui => gui.UpdateWhenActive(t));
			});
			GameEvents.FixedUpdateEvent.RegWithEvent(t => Tick(gui => gui.FixedUpdateWhenActive(t)));
			GameEvents.LateUpdate.RegWithEvent(() => Tick(gui => gui.LateUpdateWhenActive()));
			GameEvents.OnGui.RegWithEvent(() =>
			{
				if (displayGUIs)
				{
					Tick(gui => gui.OnGui());
				}
			});
		}

		/// <summary>
		/// Escape: the GUI shown last, of either kind, is told (most close), and with none shown the game is asked for its menu.
		/// </summary>
		public void EscapePressed()
		{
			if (_shown.Count > 0)
			{
				object last = _shown[_shown.Count - 1];
				if (last is GuiAbstractBase gui)
				{
					gui.EscapePressed();
				}
				else
				{
					(last as IGui_Game)?.EscapePressed();
				}
			}
			else
			{
				new GameEvents().__GameMenuDesired();
			}
		}

		/// <summary>Calls each GUI that is active; one that throws is logged, as the engine logs a behaviour that throws.</summary>
		private void Tick(Action<GuiAbstractBase> call)
		{
			foreach (GuiAbstractBase gui in _active.ToArray())
			{
				if (!gui.MenuActive)
				{
					continue;
				}
				try
				{
					call(gui);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		private readonly List<object> _opportunistic = new List<object>();

		public readonly GuiEventWrapper EventWrapper = new GuiEventWrapper();

		private readonly List<object> _others = new List<object>();

		public static GuiDisplayer GetInternal()
		{
			return GetSingleton();
		}

		/// <summary>Spreads the active GUIs across the screen; the stand-in screen has no layout to change.</summary>
		public void EvenOutUisAcrossTheScreen()
		{
		}

		/// <summary>Redraws every GUI; the stand-in GUI draws nothing.</summary>
		public void RedrawAll()
		{
		}

		/// <summary>The GUIs stored for later, each shown again from its HUD button.</summary>
		public List<GuiAbstractBase> StoredUis { get; } = new List<GuiAbstractBase>();

		public bool NotInUi
		{
			get { return _active.Count == 0 && _others.Count == 0; }
		}

		/// <summary>Shows a GUI that is not one of the GuiAbstractBase kind, telling it so.</summary>
		public bool ActivateUi(object gui, GuiActivateType activateType)
		{
			if (_others.Contains(gui))
			{
				return false;
			}
			_others.Add(gui);
			_shown.Add(gui);
			(gui as IGui_Game)?.OnActivateGui();
			return true;
		}

		/// <summary>Shows a GUI that is hidden, hides one that is shown; true when it is now shown.</summary>
		public bool ActivateUiToggle(object gui, GuiActivateType activateType, GuiActivateToggleType toggleType)
		{
			if (DeactivateUi(gui))
			{
				return false;
			}
			return ActivateUi(gui, activateType);
		}

		/// <summary>Hides a GUI that is not one of the GuiAbstractBase kind, telling it so; true when it was shown.</summary>
		public bool DeactivateUi(object gui)
		{
			if (!_others.Remove(gui))
			{
				return false;
			}
			_shown.Remove(gui);
			(gui as IGui_Game)?.OnDeactivateGui();
			return true;
		}

		public void AddOpportunisticGui(object gui)
		{
			if (!_opportunistic.Contains(gui))
			{
				_opportunistic.Add(gui);
			}
		}

		public void RemoveOpportunisticGui(object gui)
		{
			_opportunistic.Remove(gui);
		}

		public bool IsAnyGUIShowing()
		{
			return !NotInUi;
		}

		public bool IsShowing(object gui)
		{
			return _active.Contains(gui as GuiAbstractBase) || _others.Contains(gui);
		}

		public bool IsShowingOrInStack(object gui)
		{
			return IsShowing(gui);
		}

		public bool IsTypeShowing(Type type)
		{
			return _active.Exists(g => type.IsInstanceOfType(g)) || _others.Exists(g => type.IsInstanceOfType(g));
		}

		public bool IsTypeShowingOrInStack(Type type)
		{
			return IsTypeShowing(type);
		}

		public bool IsGUIAddingBlur()
		{
			return _active.Exists(g => g.GuiSettings.ApplyBlur);
		}

		public bool IsChatAllowed()
		{
			return _active.TrueForAll(g => g.GuiSettings.AllowChat || g.GuiSettings.QGui);
		}

		public bool IsGUITryingToPauseGame()
		{
			return _active.Exists(g => g.GuiSettings.PausesPlay);
		}

		public bool IsGUIWantingVehicleControls()
		{
			return _active.Exists(g => g.GuiSettings.DisplayVehicleControls);
		}

		public bool IsGUIAvoidingNavBar()
		{
			return _active.Exists(g => !g.GuiSettings.DisplayNavBar && !g.GuiSettings.QGui);
		}

		public bool CanIDisplayElaborateOverlays()
		{
			return _active.TrueForAll(g => g.GuiSettings.QGui);
		}

		/// <summary>Closes the quick GUIs; true when there was one to close.</summary>
		public bool CloseAllQGUIs()
		{
			bool any = false;
			foreach (GuiAbstractBase gui in _active.ToArray())
			{
				if (gui.GuiSettings.QGui)
				{
					gui.DeactivateGui(GuiDeactivateType.Standard);
					any = true;
				}
			}
			return any;
		}
	}
}
