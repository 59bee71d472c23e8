/*
 * A map-editor sub-panel that draws a row of sub-tab buttons (Edit, Save, Load, View Errors) and a
 * close button, then renders whatever the selected tab shows. The selected tab lives in _tab and
 * is changed only by the button callbacks. Edit and Errors draw through their own child panels.
 * Save and Load open separate greedy windows when clicked and otherwise show only a help button.
 * Per-frame updates and the not-in-use signal go only to the edit panel.
 */
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.LoadingAndSaving.Uis;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors;

public class MapEditorOverallSetttingsSaveAndLoad : MapEditorSubGUI
{
	private enum MapEditorSettingsTab
	{
		Edit,
		Save,
		Load,
		Errors
	}

	/// <summary>
	/// Loaded once by the static constructor and shared by all instances; every label and tooltip
	/// lookup passes a key together with its default text.
	/// </summary>
	public static ILocFile _locFile;

	/// <summary>
	/// Starting on Edit means the first draw shows the edit panel and the first updates reach it.
	/// </summary>
	private MapEditorSettingsTab _tab = MapEditorSettingsTab.Edit;

	private MapEditorSettingsEdit _edit;

	private MapEditorSettingsErrorCheck _errors;

	static MapEditorOverallSetttingsSaveAndLoad()
	{
		_locFile = Loc.GetFile("Maps_MapEditor_OverallSaveAndLoad");
	}

	public MapEditorOverallSetttingsSaveAndLoad(SO_MapEditor SO)
	{
		this.SO = SO;
		// Both child panels are built once here and share the same editor object passed in.
		_edit = new MapEditorSettingsEdit(SO);
		_errors = new MapEditorSettingsErrorCheck(SO);
	}

	public override void RegularUpdateEntry()
	{
		// Only the edit panel is updated, and only while its tab is selected, so switching tabs
		// pauses its updates.
		if (_tab == MapEditorSettingsTab.Edit)
		{
			_edit.RegularUpdateEntry();
		}
	}

	public override void GUIEntry()
	{
		// The tab buttons and close button are laid out inside the editor's sub-tab selector
		// rectangle.
		GUILayout.BeginArea(S.Unscale(SO.R_SubTabSelector), SO.STYLE_TabSelector);
		GuiCommon.SubTabButton(_locFile.Get("Button_Edit", "Edit"), _tab == MapEditorSettingsTab.Edit, delegate
		{
			_tab = MapEditorSettingsTab.Edit;
		}, new ToolTip(_locFile.Get("Button_Edit_Tip", "Edit the currently selected world")));
		GuiCommon.SubTabButton(_locFile.Get("Button_Save", "Save"), _tab == MapEditorSettingsTab.Save, delegate
		{
			_tab = MapEditorSettingsTab.Save;
			// Besides selecting the tab, this opens the save window for the current planet, so the
			// Save tab itself only adds a help button.
			new SavePlanetUi(new PlanetSaveOptions(Planet.i)).ActivateGui(GuiActivateType.Greedy);
		}, new ToolTip(_locFile.Get("Button_Save_Tip", "Save the currently selected world")));
		GuiCommon.SubTabButton(_locFile.Get("Button_Load", "Load"), _tab == MapEditorSettingsTab.Load, delegate
		{
			// Opens the load window using the map editor's own loading options, then selects the
			// Load tab.
			new PlanetLoadUi(new MapEditorPlanetLoad()).ActivateGui(GuiActivateType.Greedy);
			_tab = MapEditorSettingsTab.Load;
		}, new ToolTip(_locFile.Get("Button_Load_Tip", "Load a new world or import parts of a new world")));
		GuiCommon.SubTabButton(_locFile.Get("Button_ViewErrors", "View Errors"), _tab == MapEditorSettingsTab.Errors, delegate
		{
			_tab = MapEditorSettingsTab.Errors;
		}, new ToolTip(_locFile.Get("Button_ViewErrors_Tip", "View all the results of all error checks on the planet.")));
		if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_CloseEditor", "Close Editor"), new ToolTip(_locFile.Get("Button_CloseEditor_Tip", "Close the editor"))))
		{
			// Deactivates the whole world map GUI, not just this sub-panel.
			WorldMap.Instance.DeactivateGui();
		}
		// The selector area is closed before the tab content is drawn, so that content is laid out
		// outside it.
		GUILayout.EndArea();
		switch (_tab)
		{
		case MapEditorSettingsTab.Edit:
			_edit.GuiEntry();
			HelpButtons.HelpButton(S.Unscale(LazyLoader.MapEditor_Settings.Get().R_Help), _locFile.Get("Button_Edit2", "Edit"), EditorHelpTabs.Settings, new ToolTip(_locFile.Get("Button_Edit2_Tip", "Learn about the information displayed here")));
			break;
		case MapEditorSettingsTab.Load:
			HelpButtons.HelpButton(S.Unscale(LazyLoader.MapEditor_Settings.Get().R_Help), _locFile.Get("Button_Load2", "Load"), EditorHelpTabs.SaveLoad, new ToolTip(_locFile.Get("Button_Load2_Tip", "Learn about the fundamentals of Planets and how they are structured, identified, saved and loaded.")));
			break;
		case MapEditorSettingsTab.Save:
			HelpButtons.HelpButton(S.Unscale(LazyLoader.MapEditor_Settings.Get().R_Help), _locFile.Get("Button_Save2", "Save"), EditorHelpTabs.SaveLoad, new ToolTip(_locFile.Get("Button_Save2_Tip", "Learn about the fundamentals of Planets and how they are structured, identified, saved and loaded.")));
			break;
		case MapEditorSettingsTab.Errors:
			// The Errors tab draws its panel but, unlike the other tabs, adds no help button.
			_errors.GuiEntry();
			break;
		}
	}

	public override void NotInUse()
	{
		_edit.NotInUse();
	}

	public override void OnGuiActive()
	{
	}
}
