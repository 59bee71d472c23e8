/*
 * Hosts the world editor as a set of tab panels, each one a separate sub-editor sharing the same
 * SO asset and map camera. The current tab decides which sub-editor receives the per-frame update
 * and the GUI call. Before each update several sub-editors are told NotInUse, and afterwards the
 * player's team and the planet identifier are checked and corrected. Tab buttons change the tab
 * through the Tab property, whose setter pushes faction setup into the world state whenever the
 * tab was on faction setup.
 */
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Maps;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Resources;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class MapEditor
	{
		/// <summary>
		/// Loads the localisation file once for the type, so every popup, label and tip text below
		/// can be looked up through it.
		/// </summary>
		static MapEditor()
		{
			MapEditor._locFile = Loc.GetFile("Maps_MapEditor");
		}

		public SO_MapEditor SO { get; set; }

		public I_MapCameraControl iCamera { get; set; }

		public MapGuiTab Tab
		{
			get
			{
				return this._tab;
			}
			// Whenever the current tab is faction setup, assigning Tab first calls
			// UpdateWorldStateForces, even if the new value is also faction setup, so edits on
			// that tab reach the world state before the tab changes.
			set
			{
				if (_tab == MapGuiTab.FactionSetup)
				{
					_factionSetup.UpdateWorldStateForces();
				}
				_tab = value;
			}
		}

		/// <summary>
		/// Every sub-editor gets the same SO and camera. The instance editor takes them through its
		/// constructor; the others get them partly or wholly through initialisers.
		/// </summary>
		public MapEditor(SO_MapEditor SO, I_MapCameraControl iCamera)
		{
			this.SO = SO;
			this.iCamera = iCamera;

			_settingsSaveAndLoad = new MapEditorOverallSetttingsSaveAndLoad(SO) {iCamera = this.iCamera};
			_heightMapControl = new MapEditorHeightmapControl(SO) {SO = SO, iCamera = this.iCamera};
			_factionSetup = new MapEditorFactionSetup(SO) {iCamera = this.iCamera};
			_areaControl = new MapEditorAreaControl(SO) {SO = SO, iCamera = this.iCamera};
			_instanceEditor = new MapInstanceEditor(SO, iCamera);
			_phasesAndWeather = new MapEditorPhasesAndWeather() {SO = SO, iCamera = this.iCamera};
			_garrison = new MapEditorGarrison() {SO = SO, iCamera = this.iCamera};
			_unlocks = new MapEditorUnlocks()
				{SO = SO, iCamera = this.iCamera};
        }

		/// <summary>
		/// Called each update. The height, area, instance, phases and garrison editors are marked
		/// NotInUse first, and then the active tab's editor runs, so an active one among them runs
		/// its update after its NotInUse call in the same tick. Settings, faction setup and unlocks
		/// get no NotInUse call.
		/// </summary>
		public void RegularUpdateEnty()
		{
			_heightMapControl.NotInUse();
			_areaControl.NotInUse();
			_instanceEditor.NotInUse();
			_phasesAndWeather.NotInUse();
			_garrison.NotInUse();
			switch (this.Tab)
			{
			case MapGuiTab.Settings:
				_settingsSaveAndLoad.RegularUpdateEntry();
				break;
			case MapGuiTab.HeightControl:
				_heightMapControl.RegularUpdateEntry();
				break;
			case MapGuiTab.WorldAreas:
				_areaControl.RegularUpdateEntry();
				break;
			case MapGuiTab.FactionSetup:
				{
                    _factionSetup.RegularUpdateEntry();
					break;
				}
			case MapGuiTab.PhasesAndWeather:
				{
					_phasesAndWeather.RegularUpdateEntry();
					break;
				}
			case MapGuiTab.Instance:
				_instanceEditor.RegularUpdateEntry();
                break;
			case MapGuiTab.Garrison:
				{
					_garrison.RegularUpdateEntry();
					break;
				}
			case MapGuiTab.Unlocks:
				{
					_unlocks.RegularUpdateEntry();
					break;
				}
			}
            
            // The team and identifier checks run after the tab update on every tick, so a team
            // change made during this tick's tab update is picked up straight away.
            SwapTeamIfNeccessary();
			NewPlanetGuidIfNeccessary();
		}

		/// <summary>
		/// Acts only when built-in modification is not allowed. If the planet's identifier equals a
		/// fixed built-in identifier, the header gets a new identifier and a new localised name,
		/// and a popup explains the change. Because the identifier then differs, later ticks skip
		/// this branch.
		/// </summary>
		public void NewPlanetGuidIfNeccessary()
		{
			if (!ProfileManager.Instance.GetModule<MGameplay_Ftd>().AllowBuiltInModification)
			{
				var header = Planet.i.File.Header;
				if (header.PlanetIdentifier == "44334e6e-c3ea-4e4f-9f2a-bb3d4f6e0e9d")
				{
					header.GenerateNewPlanetIdentifier();
					header.Name.ScrapableEnglish = _locFile.Get("Header_Neter", "Neter (edited instance)");

					GuiPopUp.Instance.Add(
						new PopupInfo(
							_locFile.Get("Popup_UniqueIdentifierChanged", "Unique Identifier Changed"),
							_locFile.Get("Popup_UniqueIdentifierChanged_Tip", "You started the editor on planet Neter. Changes you make could break core gameplay the version of the planet you are currently editing has been given a new unique identifier (and a new name) to avoid conflicts with Neter. This message is merely a formality.")
						)
					);
				}
			}
		}

		/// <summary>
		/// Looks up the first active player faction, passing false. If one exists and differs from
		/// the current team, the team switches and the player avatar is rebuilt.
		/// </summary>
		public void SwapTeamIfNeccessary()
		{
			ObjectId firstActivePlayerFactionId =
                InstanceSpecification.i.GetFirstActivePlayerFactionId(false);
			if (firstActivePlayerFactionId != ObjectId.NoLinkage &&
			    GAME_STATE.MyTeam != firstActivePlayerFactionId)
			{
				GAME_STATE.MyTeam = firstActivePlayerFactionId;
				Transform rootTransform = ClientInterface.GetInterface()
					.Get_I_All_Movement()
					.GetRootTransform();
				// Position and rotation are captured before Destroy so that the newly spawned
				// player appears where the old one stood.
				Vector3 position = rootTransform.position;
				Quaternion rotation = rootTransform.rotation;
				UnityEngine.Object.Destroy(rootTransform.gameObject);
				Transform transform = StaticPlayers.SpawnPlayer().transform;
				transform.position = position;
				transform.rotation = rotation;
				// The popup names the new team through its faction specification, which is read
				// after MyTeam was updated.
				GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_TeamChanged", "Team Changed"), _locFile.Format("Popup_TeamChanged_Tip",
					"You're now playing on team {0}. Your player has respawned.",
					GAME_STATE.MyTeam.FactionSpec().Name)));
			}
		}

		/// <summary>
		/// Covers the same set as the start of RegularUpdateEnty: settings, faction setup and
		/// unlocks get no NotInUse call.
		/// </summary>
		public void NotInUse()
		{
			this._heightMapControl.NotInUse();
			this._areaControl.NotInUse();
            this._phasesAndWeather.NotInUse();
			this._garrison.NotInUse();
            this._instanceEditor.NotInUse();
		}

		/// <summary>
		/// Draws the tab bar first, then only the active tab's panel, all within the same GUI pass.
		/// </summary>
		public void GUIEntry()
		{
			GUI_DisplayTabSelection();
			switch (this.Tab)
			{
			case MapGuiTab.Settings:
				this._settingsSaveAndLoad.GUIEntry();
				break;
			case MapGuiTab.HeightControl:
				this._heightMapControl.GUIEntry();
				break;
			case MapGuiTab.WorldAreas:
				this._areaControl.GUIEntry();
				break;
			case MapGuiTab.FactionSetup:
				this._factionSetup.GUIEntry();
				break;
			case MapGuiTab.PhasesAndWeather:
				this._phasesAndWeather.GUIEntry();
				break;
			case MapGuiTab.Instance:
				this._instanceEditor.GUIEntry();
                break;
			case MapGuiTab.Garrison:
				this._garrison.GUIEntry();
				break;
			case MapGuiTab.Unlocks:
				this._unlocks.GUIEntry();
				break;
			}
		}

		/// <summary>
		/// Returns the selected tab style for the current tab and the plain tab style for every
		/// other tab.
		/// </summary>
		private GUIStyle TabButton(MapGuiTab tab)
		{
			return (this.Tab != tab) ? this.SO.STYLE_Tab : this.SO.STYLE_TabSelected;
		}

		/// <summary>
		/// Draws the tab buttons in one horizontal row inside the tab selector rect. The else-if
		/// chain acts on at most one click per GUI event: the click sets Tab, which runs the
		/// faction sync in the setter, plays a beep and calls the new panel's OnGuiActive. Each
		/// button's tooltip key is an English string that the checks after EndHorizontal compare
		/// against GUI.tooltip to show a longer localised tip.
		/// </summary>
		private void GUI_DisplayTabSelection()
		{
			GUILayout.BeginArea(this.SO.R_TabSelector.Unscale(), new GUIContent("", "editor tabs"), this.SO.STYLE_TabSelector);
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			if (GUILayout.Button(
				new GUIContent(_locFile.Get("Button_Settings", "Settings"), "Settings"),
				this.TabButton(MapGuiTab.Settings)))
			{
				this.Tab = MapGuiTab.Settings;
				GUISoundManager.GetSingleton().PlayBeep();
				this._settingsSaveAndLoad.OnGuiActive();
			}
			else if (GUILayout.Button(
				new GUIContent(_locFile.Get("Button_Terrain", "Terrain"), "Height and Biome Control"),
				this.TabButton(MapGuiTab.HeightControl)))
			{
				this.Tab = MapGuiTab.HeightControl;
				GUISoundManager.GetSingleton().PlayBeep();
				this._heightMapControl.OnGuiActive();
			}
			else if (GUILayout.Button(
				new GUIContent(_locFile.Get("Button_Factions", "Factions"),
					"Faction Setup"),
				this.TabButton(MapGuiTab.FactionSetup)))
			{
				this.Tab = MapGuiTab.FactionSetup;
				GUISoundManager.GetSingleton().PlayBeep();
				this._factionSetup.OnGuiActive();
			}
			else if (GUILayout.Button(
				new GUIContent(_locFile.Get("Button_Areas", "Areas"),
					"World Areas"),
				this.TabButton(MapGuiTab.WorldAreas)))
			{
				this.Tab = MapGuiTab.WorldAreas;
				GUISoundManager.GetSingleton().PlayBeep();
				this._areaControl.OnGuiActive();
			}
			else if (GUILayout.Button(
				new GUIContent(_locFile.Get("Button_Phases/Weather", "Phases / Weather"),
					"Phases / Weather"),
				this.TabButton(MapGuiTab.PhasesAndWeather)))
			{
				this.Tab = MapGuiTab.PhasesAndWeather;
				GUISoundManager.GetSingleton().PlayBeep();
				this._phasesAndWeather.OnGuiActive();
			}
			else if (GUILayout.Button(
				new GUIContent(_locFile.Get("Button_Garrison", "Garrison"),
					"Garrison"),
				this.TabButton(MapGuiTab.Garrison)))
			{
				this.Tab = MapGuiTab.Garrison;
				GUISoundManager.GetSingleton().PlayBeep();
				this._garrison.OnGuiActive();
			}
			else if (GUILayout.Button(
				new GUIContent(_locFile.Get("Button_Unlocks", "Unlocks"),
					"Unlocks"),
				this.TabButton(MapGuiTab.Unlocks)))
			{
				this.Tab = MapGuiTab.Unlocks;
				GUISoundManager.GetSingleton().PlayBeep();
				this._unlocks.OnGuiActive();
			}
			else if (GUILayout.Button(
				new GUIContent(_locFile.Get("Button_Instance", "Instance"),
					"Instance"),
				this.TabButton(MapGuiTab.Instance)))
			{
				this.Tab = MapGuiTab.Instance;
				GUISoundManager.GetSingleton().PlayBeep();
				this._instanceEditor.OnGuiActive();
			}
			GUILayout.EndHorizontal();
			if (GUI.tooltip == "Settings")
			{
				TipDisplayer.Instance.SetTip(new ToolTip(_locFile.Get("Button_Settings_Tip",
					"Load, save and copy worlds, as well as setting up their core parameters"), 200f));
				
			}
			else if (GUI.tooltip == "Height and Biome Control")
			{
				TipDisplayer.Instance.SetTip(
					new ToolTip(_locFile.Get("Button_Terrain_Tip", "Set the geography of the world"), 200f));
				
			}
			else if (GUI.tooltip == "Faction Setup")
			{
				TipDisplayer.Instance.SetTip(
					new ToolTip(_locFile.Get("Button_Factions_Tip", "Setup the factions who will inhabit the world"), 200f));
				
			}
			else if (GUI.tooltip == "Phases / Weather")
			{
				TipDisplayer.Instance.SetTip(
					new ToolTip(_locFile.Get("Button_Phases/Weather_Tip",
						"Create the weather systems and day / night cycles of the planet"), 200f));
				
			}
			else if (GUI.tooltip == "World Areas")
			{
				TipDisplayer.Instance.SetTip(
					new ToolTip(_locFile.Get("Button_WorldAreas_Tip",
						"Define specific geographical areas on the map and set their weather"), 200f));
				
			}
			else if (GUI.tooltip == "Garrison")
			{
				TipDisplayer.Instance.SetTip(
					new ToolTip(_locFile.Get("Button_Garrison_Tip",
						"Define the spawning position for garrisoned forces in the board section."), 200f));
				
			}
			else if (GUI.tooltip == "Unlocks")
			{
				TipDisplayer.Instance.SetTip(
					new ToolTip(_locFile.Get("Button_Unlocks_Tip",
						"Define what is locked and how to unlock it."), 200f));
				
			}
			GUILayout.EndArea();
		}

		/// <summary>
		/// The editor opens on the settings tab.
		/// </summary>
		private MapGuiTab _tab = MapGuiTab.Settings;

		public MapEditorOverallSetttingsSaveAndLoad _settingsSaveAndLoad;

		public MapEditorHeightmapControl _heightMapControl;

		public MapEditorFactionSetup _factionSetup;

		public MapEditorAreaControl _areaControl;

		public MapInstanceEditor _instanceEditor;

		public MapEditorPhasesAndWeather _phasesAndWeather;

		public MapEditorGarrison _garrison;

		public MapEditorUnlocks _unlocks;

		/// <summary>
		/// Set in the static constructor and shared by all instances.
		/// </summary>
		public static ILocFile _locFile;
	}
}
