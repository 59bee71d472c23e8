/*
 * Runs the map editor's instance-editing mode as a tabbed panel that owns nine sub-editors, one
 * per tab, all built around the same SO and camera. Each IMGUI pass draws a row of tab buttons,
 * then hands drawing to the sub-editor for the current Tab. The regular update hands off to that
 * same sub-editor. Clicking a tab stores it in Tab and calls that sub-editor's OnGuiActive. Hover
 * tooltips are matched by fixed strings to localized tip text, and activation and deactivation are
 * passed on to the sub-editors through OnGuiActive and NotInUse.
 */
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class MapInstanceEditor : MapEditorSubGUI
	{
		/// <summary>
		/// Loaded once when the type initialises and shared by every instance; each lookup passes a
		/// key and its English text.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Maps_MapInstanceEditor");
		/// <summary>
		/// The current tab drives both GUIEntry and RegularUpdateEntry, and it starts as Selection.
		/// </summary>
		public MapInstanceGuiTab                Tab { get; set; }
		public MapInstanceEditor_FactionSetup   _factionSetup;
		public MapInstanceEditor_FactionTerritory _factionTerritory;
		public MapInstanceEditor_ResourceZones  _resourceZones;
		public MapInstanceEditor_FactionFleets  _factionFleets;
		public MapInstanceEditor_FactionRelationships _relationships;
		public MapInstanceEditor_Selection       _instanceSelect;
		public MapInstanceEditorVictoryConditions _victoryConditions;
		public MapInstanceEditor_Markers          _markers;
		public MapInstanceEditor_Events            _events;

		public MapInstanceEditor(SO_MapEditor SO, I_MapCameraControl iCamera)
		{
			this.SO = SO;
			this.iCamera = iCamera;
			Tab = MapInstanceGuiTab.Selection;
			// Every sub-editor gets the same SO and camera; relationships and victory conditions
			// take SO through the initializer instead of a constructor argument.
			_factionTerritory = new MapInstanceEditor_FactionTerritory(SO) {
				iCamera = iCamera
			};
			_resourceZones = new MapInstanceEditor_ResourceZones(SO) {
				iCamera = iCamera
			};
			_factionFleets = new MapInstanceEditor_FactionFleets(SO) {
				iCamera = iCamera
			};
			_relationships = new MapInstanceEditor_FactionRelationships {
				SO      = SO,
				iCamera = iCamera
			};
			_instanceSelect = new MapInstanceEditor_Selection(SO) {
				iCamera = iCamera
			};
			_factionSetup = new MapInstanceEditor_FactionSetup(SO) {
				iCamera = iCamera
			};
			_victoryConditions = new MapInstanceEditorVictoryConditions {
				SO      = SO,
				iCamera = iCamera
			};
			_markers = new MapInstanceEditor_Markers(SO) {
				iCamera = iCamera
			};
			_events = new MapInstanceEditor_Events(SO) {
				iCamera = iCamera
			};
		}

		/// <summary>
		/// Calls OnGuiActive on all nine sub-editors whatever the current tab, unlike a tab click,
		/// which activates only the chosen one.
		/// </summary>
		public override void OnGuiActive()
		{
			_factionFleets.OnGuiActive();
			_factionTerritory.OnGuiActive();
			_resourceZones.OnGuiActive();
			_relationships.OnGuiActive();
			_instanceSelect.OnGuiActive();
			_factionSetup.OnGuiActive();
			_victoryConditions.OnGuiActive();
			_markers.OnGuiActive();
			_events.OnGuiActive();
		}

		public override void GUIEntry()
		{
			// The tab row is drawn first, so a click that changes Tab there makes the newly chosen
			// sub-editor draw in this same pass. An enum value with no case draws only the tab
			// row.
			GUI_DisplayTabSelection();
			switch ( Tab )
			{
				case MapInstanceGuiTab.Selection:
					_instanceSelect.GUIEntry();
					break;
				case MapInstanceGuiTab.FactionTerritory:
					_factionTerritory.GUIEntry();
					break;
				case MapInstanceGuiTab.Resource:
					_resourceZones.GUIEntry();
					break;
				case MapInstanceGuiTab.Fleets:
					_factionFleets.GUIEntry();
					break;
				case MapInstanceGuiTab.Relationships:
					_relationships.GUIEntry();
					break;
				case MapInstanceGuiTab.FactionSetup:
					_factionSetup.GUIEntry();
					break;
				case MapInstanceGuiTab.VictoryConditions:
					_victoryConditions.GUIEntry();
					break;
				case MapInstanceGuiTab.Markers:
					_markers.GUIEntry();
					break;
				case MapInstanceGuiTab.Events:
					_events.GUIEntry();
					break;
			}
		}

		/// <summary>
		/// Picks the highlighted style only for the tab equal to Tab; with Tab = Fleets, for
		/// example, the Fleet button gets STYLE_TabSelected and every other button gets STYLE_Tab.
		/// </summary>
		private GUIStyle TabButton(MapInstanceGuiTab tab)
		{
			GUIStyle result;
			if ( Tab == tab )
			{
				result = SO.STYLE_TabSelected;
			}
			else
			{
				result = SO.STYLE_Tab;
			}
			return result;
		}

		private void GUI_DisplayTabSelection()
		{
			// Each Begin call here must be matched by its End call below, EndHorizontal and then
			// EndArea, in the same pass, or Unity's layout groups go out of balance.
			GUILayout.BeginArea(SO.R_InstanceTabSelector.Unscale(), "", SO.STYLE_TabSelector);
			GUILayout.BeginHorizontal();
			// The label comes from the localisation file, while the GUIContent tooltip is a fixed
			// English string that the chain below compares against GUI.tooltip, so the two must be
			// changed together.
			if ( GUILayout.Button(new GUIContent(_locFile.Get("Button_Select", "Select", true), "Select Instance"), TabButton(MapInstanceGuiTab.Selection)) )
			{
				// Tab is set before OnGuiActive, so the sub-editor is activated while it is
				// already the current tab.
				Tab = MapInstanceGuiTab.Selection;
				_instanceSelect.OnGuiActive();
				GUISoundManager.GetSingleton().PlayBeep();
			}
			if ( GUILayout.Button(new GUIContent(_locFile.Get("Button_Faction", "Faction", true), "Faction Setup"), TabButton(MapInstanceGuiTab.FactionSetup)) )
			{
				Tab = MapInstanceGuiTab.FactionSetup;
				GUISoundManager.GetSingleton().PlayBeep();
				_factionSetup.OnGuiActive();
			}
			// The Land button is drawn only when the current instance's header type is not
			// Mission; this reads the shared InstanceSpecification.i on every pass.
			if (!(InstanceSpecification.i.Header.Type == InstanceType.Mission))
			{
				if ( GUILayout.Button(new GUIContent(_locFile.Get("Button_Land", "Land", true), "Territory"), TabButton(MapInstanceGuiTab.FactionTerritory)) )
				{
					Tab = MapInstanceGuiTab.FactionTerritory;
					_factionTerritory.OnGuiActive();
					GUISoundManager.GetSingleton().PlayBeep();
				}
			}
			if ( GUILayout.Button(new GUIContent(_locFile.Get("Button_Relations", "Relations", true), "Relationships"), TabButton(MapInstanceGuiTab.Relationships)) )
			{
				Tab = MapInstanceGuiTab.Relationships;
				GUISoundManager.GetSingleton().PlayBeep();
				_relationships.OnGuiActive();
			}
			if ( GUILayout.Button(new GUIContent(_locFile.Get("Button_Fleet", "Fleet", true), "Fleets"), TabButton(MapInstanceGuiTab.Fleets)) )
			{
				Tab = MapInstanceGuiTab.Fleets;
				GUISoundManager.GetSingleton().PlayBeep();
				_factionFleets.OnGuiActive();
			}
			if ( GUILayout.Button(new GUIContent(_locFile.Get("Button_Resource", "Resource", true), "Resource"), TabButton(MapInstanceGuiTab.Resource)) )
			{
				Tab = MapInstanceGuiTab.Resource;
				GUISoundManager.GetSingleton().PlayBeep();
				_resourceZones.OnGuiActive();
			}
			if ( GUILayout.Button(new GUIContent(_locFile.Get("Button_Marker", "Marker", true), "Markers"), TabButton(MapInstanceGuiTab.Markers)) )
			{
				Tab = MapInstanceGuiTab.Markers;
				GUISoundManager.GetSingleton().PlayBeep();
				_markers.OnGuiActive();
			}
			if ( GUILayout.Button(new GUIContent(_locFile.Get("Button_Event", "Event", true), "Events"), TabButton(MapInstanceGuiTab.Events)) )
			{
				Tab = MapInstanceGuiTab.Events;
				GUISoundManager.GetSingleton().PlayBeep();
				_events.OnGuiActive();
			}
			if ( GUILayout.Button(new GUIContent(_locFile.Get("Button_Victory", "Victory", true), "Victory Conditions"), TabButton(MapInstanceGuiTab.VictoryConditions)) )
			{
				Tab = MapInstanceGuiTab.VictoryConditions;
				GUISoundManager.GetSingleton().PlayBeep();
				_victoryConditions.OnGuiActive();
			}
			GUILayout.EndHorizontal();
			// GUI.tooltip holds the tooltip of the control under the mouse, so at most one branch
			// matches; "Markers" has no branch here, so hovering that button sets no tip.
			if ( GUI.tooltip == "Select Instance" )
			{
				TipDisplayer.Instance.SetTip(new Ui.Tips.ToolTip(_locFile.Get("Button_Select_Tip", "Select whether you want to edit a Campaign instance / Vehicle Designer instance or a Story Mission or a Multiplayer Map.", true), 200f));
			}
			else
			{
				if ( GUI.tooltip == "Territory" )
				{
					TipDisplayer.Instance.SetTip(new Ui.Tips.ToolTip(_locFile.Get("Button_land_Tip", "Assign board sections to the factions", true), 200f));
				}
				else
				{
					if ( GUI.tooltip == "Fleets" )
					{
						TipDisplayer.Instance.SetTip(new Ui.Tips.ToolTip(_locFile.Get("Button_Fleet_Tip", "Place fleets and special fleets into the world. Create towns, fortifications, whatever you want.", true), 200f));
					}
					else
					{
						if ( GUI.tooltip == "Resource" )
						{
							TipDisplayer.Instance.SetTip(new Ui.Tips.ToolTip(_locFile.Get("Button_Resource_Tip", "Define the resource gathering zones in the campaign", true), 200f));
						}
						else
						{
							if ( GUI.tooltip == "Relationships" )
							{
								TipDisplayer.Instance.SetTip(new Ui.Tips.ToolTip(_locFile.Get("Button_Relations_Tip", "Edit the starting relationships between factions", true), 200f));
							}
							else
							{
								if ( GUI.tooltip == "Faction Setup" )
								{
									TipDisplayer.Instance.SetTip(new Ui.Tips.ToolTip(_locFile.Get("Button_Faction_Tip", "Select which factions will be in use for this instance, what their starting resources will be, and who controls them", true), 200f));
								}
								else
								{
									if ( GUI.tooltip == "Victory Conditions" )
									{
										TipDisplayer.Instance.SetTip(new Ui.Tips.ToolTip(_locFile.Get("Button_Victory_Tip", "Define the victory conditions for the campaign / mission or multiplayer map.", true), 200f));
									}
									else
									{
										if ( GUI.tooltip == "Events" )
										{
											TipDisplayer.Instance.SetTip(new Ui.Tips.ToolTip(_locFile.Get("Button_Event_Tip", "Define events- these can be complicated events happening after conditions are met or simply messages to display to the player- or any combination.", true), 200f));
										}
									}
								}
							}
						}
					}
				}
			}
			GUILayout.EndArea();
		}

		/// <summary>
		/// Deactivates five of the nine sub-editors; relationships, selection, victory conditions
		/// and markers get no NotInUse call.
		/// </summary>
		public override void NotInUse()
		{
			_factionTerritory.NotInUse();
			_factionFleets.NotInUse();
			_resourceZones.NotInUse();
			_factionSetup.NotInUse();
			_events.NotInUse();
		}

		public override void RegularUpdateEntry()
		{
			// Every update first calls NotInUse on territory, fleets and resource zones, then runs
			// the current tab's update. When one of those three tabs is active, its
			// RegularUpdateEntry therefore follows the NotInUse call on the same object.
			_factionTerritory.NotInUse();
			_factionFleets.NotInUse();
			_resourceZones.NotInUse();
			// Uses the same tab-to-sub-editor mapping as GUIEntry; a tab with no case runs only
			// the three NotInUse calls above.
			switch ( Tab )
			{
				case MapInstanceGuiTab.Selection:
					_instanceSelect.RegularUpdateEntry();
					break;
				case MapInstanceGuiTab.Resource:
					_resourceZones.RegularUpdateEntry();
					break;
				case MapInstanceGuiTab.FactionTerritory:
					_factionTerritory.RegularUpdateEntry();
					break;
				case MapInstanceGuiTab.Fleets:
					_factionFleets.RegularUpdateEntry();
					break;
				case MapInstanceGuiTab.Relationships:
					_relationships.RegularUpdateEntry();
					break;
				case MapInstanceGuiTab.FactionSetup:
					_factionSetup.RegularUpdateEntry();
					break;
				case MapInstanceGuiTab.VictoryConditions:
					_victoryConditions.RegularUpdateEntry();
					break;
				case MapInstanceGuiTab.Markers:
					_markers.RegularUpdateEntry();
					break;
				case MapInstanceGuiTab.Events:
					_events.RegularUpdateEntry();
					break;
			}
		}
	}
}
