/*
 * Draws the map's game-speed panel and caps game speed every frame. A lazily created instance
 * registers for updates and tracks whether the world map or fleet control screen is open. Closing
 * both screens, having any force still in play, or an active battle pulls speed back to at most 1.
 * The panel shows pause when Net.IsDisconnected, plus x0.1 and x1. It adds x4 and x10 only once
 * all forces are out of play, or otherwise a Pull All button for a campaign host or a
 * single-player designer.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Tips;
using UnityEngine;

[Serializable]
public class MapTimeManager
{
	public static ILocFile _locFile = Loc.GetFile("Maps_MapTimeManager");

	/// <summary>
	/// Measures the x0.1 button with the button style, and GUIEntry uses that measurement to size
	/// the panel.
	/// </summary>
	private readonly SizeRequiredFinder _sizer;

	private static MapTimeManager _instance = null;

	private MapTimeManager()
	{
		// _s has to be loaded before _sizer is built, because the sizer reads _s.STYLE_Button.
		_s = SeltaVel.FromTheDepths.Game.LazyLoader.MapTimeManager.Get();
		GameEvents.UpdateEvent.RegWithEvent(Update);
		_sizer = new SizeRequiredFinder(_s.STYLE_Button, new GUIContent(_locFile.Get("Button_X01", "x0.1", true))) { XFactor = 7f };
	}

	public static MapTimeManager Instance => _instance ?? (_instance = new MapTimeManager());

	private void BeginManagement()
	{
		_activeAtTheMo = true;
	}

	private void EndManagement()
	{
		_activeAtTheMo = false;
		// Leaving the map drops any speed above 1 back to 1: x10 becomes x1, while x0.1 stays as
		// it is.
		GameSpeedManager.Instance.gameSpeedFactor = Mathf.Min(GameSpeedManager.Instance.gameSpeedFactor, 1f);
	}

	public void Update(ITimeStep dt)
	{
		if (WorldMap.Instance.MenuActive || FleetControlGUI.Instance.MenuActive)
		{
			if (!_activeAtTheMo)
			{
				BeginManagement();
			}
		}
		else if (_activeAtTheMo)
		{
			EndManagement();
		}
		if (_activeAtTheMo)
		{
			GameSpeedManager.Instance.gameSpeedFactor = GameSpeedManager.Instance.gameSpeedFactor;
		}
		// Any force still in play caps speed at 1 every frame, so speeds above 1 only survive
		// while all forces are out of play.
		if (!ForceManager.Instance.AreAllForcesOutOfPlay())
		{
			GameSpeedManager.Instance.gameSpeedFactor = Mathf.Min(GameSpeedManager.Instance.gameSpeedFactor, 1f);
		}
		// An active battle also caps speed at 1, whether or not a menu is open.
		if (BattleOrchestrator.Active)
		{
			GameSpeedManager.Instance.gameSpeedFactor = Mathf.Min(GameSpeedManager.Instance.gameSpeedFactor, 1f);
		}
	}

	/// <summary>
	/// True while the map or fleet screen is open; Update compares it with the current menu state
	/// to detect when a screen opens or closes.
	/// </summary>
	private bool _activeAtTheMo = false;

	private readonly SO_MapTimeManager _s = null;

	public Rect GUIEntry()
	{
		// The sizer's two measurements give the top-right panel rect, with 10 added to the second
		// measurement.
		_sizer.FindSizes(out var selectedHeight, out var height);
		Rect rect = ConsoleStyles.Instance.GetRect(RectPosition.TopRight, selectedHeight, height + 10f);
		// During a battle nothing is drawn, but the rect is still returned.
		if (!BattleOrchestrator.Active)
		{
			DisplayTimeModifierPanel(rect, (int)height);
		}
		return rect;
	}

	private void DisplayTimeModifierPanel(Rect rect, int height)
	{
		GUILayout.BeginArea(rect, "", _s.STYLE_Panel);
		GUILayout.BeginHorizontal();
		// Pause is offered only when Net.IsDisconnected is true, drawn as a square whose sides
		// equal the measured button height.
		if (Net.IsDisconnected)
		{
			FtdUiDefs.Pause_NoKey.ClearOverrides();
			FtdUiDefs.Pause_NoKey.HeightOverride = height;
			FtdUiDefs.Pause_NoKey.WidthOverride = height;
			FtdUiDefs.Pause_NoKey.SetSelected(GameSpeedManager.Instance.IsPaused);
			InputType input = FtdUiDefs.Pause_NoKey.DisplayButton();
			if (input == InputType.Clicked)
			{
				GameSpeedManager.Instance.TogglePause();
			}
		}
		// Shows the speed after Rounding.R2, such as x0.1 or x10, and replaces it with the pause
		// label while paused.
		string text = _locFile.Format("String_XWhat", "x{0}", Rounding.R2(GameSpeedManager.Instance.gameSpeedFactor));
		if (GameSpeedManager.Instance.IsPaused)
		{
			text = _locFile.Get("String_Pause", "pause", true);
		}
		GUILayout.Box(new GUIContent(text, "current"), _s.STYLE_CurrentSpeed);
		// Each GUIContent carries a tooltip key, and GUI.tooltip holds the key of the control
		// under the mouse, which picks the tip to show.
		if (GUI.tooltip == "current")
		{
			TipDisplayer.Instance.SetTip(_locFile.Get("Tip_CurrentGameSpeed", "Current game speed, press + or -, or click one of the buttons to change it.", true));
		}
		// The exact float comparison highlights the button when the speed holds exactly 0.1, which
		// is the value this button assigns.
		if (GUILayout.Button(new GUIContent(_locFile.Get("Box_X01", "x0.1", true), "0.1"), (GameSpeedManager.Instance.gameSpeedFactor == 0.1f) ? _s.STYLE_SelectedButton : _s.STYLE_Button))
		{
			GameSpeedManager.Instance.gameSpeedFactor = 0.1f;
			GUISoundManager.GetSingleton().PlayBeep();
		}
		if (GUI.tooltip == "0.1")
		{
			TipDisplayer.Instance.SetTip(enumToolTip.Times01Speed);
		}
		if (GUILayout.Button(new GUIContent(_locFile.Get("Box_X1", "x1", true), "1"), (GameSpeedManager.Instance.gameSpeedFactor == 1f) ? _s.STYLE_SelectedButton : _s.STYLE_Button))
		{
			GameSpeedManager.Instance.gameSpeedFactor = 1f;
			GUISoundManager.GetSingleton().PlayBeep();
		}
		if (GUI.tooltip == "1")
		{
			TipDisplayer.Instance.SetTip(enumToolTip.Times1Speed);
		}
		if (!BattleOrchestrator.Active)
		{
			// Speeds above 1 are offered only with every force out of play, matching the per-frame
			// cap in Update.
			if (ForceManager.Instance.AreAllForcesOutOfPlay())
			{
				if (GUILayout.Button(new GUIContent(_locFile.Get("Box_X4", "x4", true), "4"), (GameSpeedManager.Instance.gameSpeedFactor == 4f) ? _s.STYLE_SelectedButton : _s.STYLE_Button))
				{
					GameSpeedManager.Instance.gameSpeedFactor = 4f;
					GUISoundManager.GetSingleton().PlayBeep();
				}
				if (GUI.tooltip == "4")
				{
					TipDisplayer.Instance.SetTip(enumToolTip.Times4Speed);
				}
				if (GUILayout.Button(new GUIContent(_locFile.Get("Box_X10", "x10", true), "10"), (GameSpeedManager.Instance.gameSpeedFactor == 10f) ? _s.STYLE_SelectedButton : _s.STYLE_Button))
				{
					GameSpeedManager.Instance.gameSpeedFactor = 10f;
					GUISoundManager.GetSingleton().PlayBeep();
				}
				if (GUI.tooltip == "10")
				{
					TipDisplayer.Instance.SetTip(enumToolTip.Times10Speed);
				}
			}
			else if (InstanceSpecification.i.Header.IsAnyCampaignAndImInCharge || InstanceSpecification.i.Header.IsSinglePlayerDesigner)
			{
				// Campaign hosts and single-player designers get Pull All instead; once every
				// force is out of play, the x4 and x10 buttons replace it on later draws.
				if (GUILayout.Button(new GUIContent(_locFile.Get("Button_PullAll", "Pull All", true), "allout"), _s.STYLE_ButtonRed))
				{
					ForceManager.Instance.TakeAllForcesOutOfPlay();
					GUISoundManager.GetSingleton().PlayBeep();
				}
				if (GUI.tooltip == "allout")
				{
					TipDisplayer.Instance.SetTip(enumToolTip.ForceAllOutOfPlay);
				}
				// Caps speed at 1 within the draw itself while forces are still in play.
				GameSpeedManager.Instance.gameSpeedFactor = Mathf.Min(GameSpeedManager.Instance.gameSpeedFactor, 1f);
			}
		}
		else
		{
			GameSpeedManager.Instance.gameSpeedFactor = Mathf.Min(GameSpeedManager.Instance.gameSpeedFactor, 1f);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
