/*
 * Provides the map instance editor page where victory conditions are listed, created, selected,
 * edited and deleted, using Unity's immediate-mode GUI, which is redrawn every frame. Full, group
 * and partial conditions live in lists on InstanceSpecification.i.VictoryConditions. The page
 * draws one selection panel per list and a delete panel, then the header, settings or partial
 * editor for the one condition that is selected. The three selection properties clear one another,
 * so at most one condition is edited at a time. Drop-down menus are built ahead of time from the
 * current factions, forces, markers and group conditions, and each item keeps the name it had when
 * built, so the menus must be rebuilt through CreateDropDowns or
 * CreateGroupConditionSelectorDropDownMenu whenever those lists or group names change.
 */
namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	using SeltaVel.Core.Enumerations;
	using SeltaVel.Core.Id;
	using SeltaVel.FromTheDepths.Game;
	using static SeltaVel.FromTheDepths.Game.LazyLoader;
	using SeltaVel.Ftd.Maps.Editors;
	using SeltaVel.Ftd.Planets.Factions;
	using SeltaVel.Ftd.Planets.Instances;
	using SeltaVel.Ftd.Planets.Instances.Factions;
	using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
	using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
	using SeltaVel.Ftd.Planets.Instances.Markers;
	using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
	using SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments;
	using SeltaVel.Localisation;
	using SeltaVel.Localisation.Runtime.FileManagers.Files;
	using SeltaVel.ScriptableObjects;
	using SeltaVel.Ui.Layouts;
	using SeltaVel.Ui.Layouts.DropDowns;
	using SeltaVel.Ui.Tips;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	/// <summary>
	/// Holds no condition data itself: every edit writes straight into InstanceSpecification.i, and
	/// the fields here hold only menus, styles, scroll positions and the current selection.
	/// </summary>
	public class MapInstanceEditorVictoryConditions : MapEditorSubGUI
	{
		/// <summary>
		/// Style assets are fetched first because the draw methods read their rectangles and
		/// styles. The two fixed menus, pass/fail and condition type, are built once here, while
		/// the data-driven menus come from CreateDropDowns, which OnGuiActive calls again.
		/// </summary>
		public MapInstanceEditorVictoryConditions()
		{
			this._s = MapInstanceEditor_VictoryConditions.Get();
			this._ss = MapEditor_FactionSetup.Get();

			this.DDM_PassFail = new DropDownMenu<ConditionHeader>();
			// Each item pairs a setter (SelectFn) with a check (IsSelectedFunction) on the same
			// ConditionHeader, so the menu can both mark the current choice and change it;
			// Gui_HeaderEdit passes in the header when it draws the menu.
			this.DDM_PassFail.SetItems(new DropDownMenuItem<ConditionHeader>[]
			{
				new DropDownMenuItem<ConditionHeader>
				{
					Name = MapInstanceEditorVictoryConditions._locFile.Get("DropDown_Pass", "Pass", true),
					ToolTip = MapInstanceEditorVictoryConditions._locFile.Get("DropDown_Pass_Tip", "When this condition is met the selected faction will win, or, if this is a partial condition, will be one step closer to winning.", true),
					SelectFn = delegate(ConditionHeader t)
					{
						t.PassFail = enumPassFail.Pass;
					},
					IsSelectedFunction = ((ConditionHeader t) => t.PassFail == enumPassFail.Pass)
				},
				new DropDownMenuItem<ConditionHeader>
				{
					Name = MapInstanceEditorVictoryConditions._locFile.Get("DropDown_Fail", "Fail", true),
					ToolTip = MapInstanceEditorVictoryConditions._locFile.Get("DropDown_Fail_Tip", "When this condition is met the selected faction will loose, or, if this is a partial condition, will be one step closer to loosing.", true),
					SelectFn = delegate(ConditionHeader t)
					{
						t.PassFail = enumPassFail.Fail;
					},
					IsSelectedFunction = ((ConditionHeader t) => t.PassFail == enumPassFail.Fail)
				}
			});

			this.DDM_ConditionType = new DropDownMenu<ConditionSettings>();
			// One item per condition type, built by ConditionTypeItem; the order here is the order
			// shown in the menu. Types that need extra inputs get them from the branches in
			// Gui_SettingsEdit, while none and playerdead have no branch there and so show only
			// this menu.
			this.DDM_ConditionType.SetItems(new DropDownMenuItem<ConditionSettings>[]
			{
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_None", "None", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_None_Tip", "No objective- this condition will do nothing", true),
					enumConditionType.none),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_PlayerDead", "Any player dead", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_PlayerDead_Tip", "When a player dies this condition is met", true),
					enumConditionType.playerdead),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_PlayerDeadFaction", "all players of a faction area dead", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_PlayerDeadFaction_Tip", "When all players of a faction have died one this condition is met. If no faction is specified then all players must die once.", true),
					enumConditionType.allplayersoffactiondead),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_PlayerDeadNotFaction", "all players who don't belong to this faction are dead", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_PlayerDeadNotFaction_Tip", "When all players not belonging to a faction are dead the condition is met.", true),
					enumConditionType.allplayersnotoffactionaredead),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_ElapsedTime", "Elapsed time", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_ElapsedTime_Tip", "When the game time exceeds this value, the condition is met", true),
					enumConditionType.elapsedtime),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_ForceHealthBelow", "Force health below X", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_ForceHealthBelow_Tip", "When the specified force's health is less than X then the condition is met.", true),
					enumConditionType.forcehealthbelow),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_NoHeartStone", "No heart stone", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_NoHeartStone_Tip", "When the selected force no longer has a heart stone the condition is met.", true),
					enumConditionType.noheartstone),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_ForceCaptured", "Force captured", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_ForceCaptured_Tip", "When the selected force is captured onto a specific team the condition is met", true),
					enumConditionType.captureforce),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_MarkerReached", "Marker Reached", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_MarkerReached_Tip", "When the marker is reached the condition is met. You can specify which teams can reach the marker to trigger the event.", true),
					enumConditionType.markerReached),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_EnginePowerExceeds", "Engine power exceeds", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_EnginePowerExceeds_Tip", "Passed when the selected force has engine power exceeding a custom value", true),
					enumConditionType.enginePowerAbove),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_AirPumpVolume", "Air pump volume", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_AirPumpVolume_Tip", "Passed when the selected force is pumping a certain volume of air", true),
					enumConditionType.pumpedVolumeAbove),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_LaserEnergy", "Laser Energy", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_LaserEnergy_Tip", "Sum of all CW and Pulsed Laser Energt must exceed...", true),
					enumConditionType.laserPowerAbove),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_ForceHealthAbove", "Force health above X", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_ForceHealthAbove_Tip", "When the specified force's health is above X then the condition is met.", true),
					enumConditionType.forceHealthAbove),
				MapInstanceEditorVictoryConditions.ConditionTypeItem(
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_LostAllTerritory", "Lost all territory", true),
					MapInstanceEditorVictoryConditions._locFile.Get("DropDown_LostAllTerritory_Tip", "When the last board section of the specified faction is captured by a hostile faction.", true),
					enumConditionType.lostAllTerritory)
			});

			this.CreateDropDowns();
		}

		/// <summary>
		/// Both lambdas capture conditionType, so each item writes and compares only its own enum
		/// value; for example the elapsedtime item is marked selected only when
		/// settings.ConditionType equals elapsedtime.
		/// </summary>
		private static DropDownMenuItem<ConditionSettings> ConditionTypeItem(string name, string toolTip, enumConditionType conditionType)
		{
			return new DropDownMenuItem<ConditionSettings>
			{
				Name = name,
				ToolTip = toolTip,
				SelectFn = delegate(ConditionSettings t)
				{
					t.ConditionType = conditionType;
				},
				IsSelectedFunction = ((ConditionSettings t) => t.ConditionType == conditionType)
			};
		}

		/// <summary>
		/// Rebuilds the menu that links a partial condition to a group condition. Item names and
		/// tooltips are read from each group header at this moment, so the menu is stale after a
		/// group is added or renamed until this runs again.
		/// </summary>
		public void CreateGroupConditionSelectorDropDownMenu()
		{
			this.DDM_GroupConditionSelector = new DropDownMenu<PartialCondition>();
			// One slot more than the group count: slot 0 is the unlinked choice and group i goes
			// to slot i + 1, so three groups give four items.
			DropDownMenuItem<PartialCondition>[] items = new DropDownMenuItem<PartialCondition>[InstanceSpecification.i.VictoryConditions.GroupConditions.Count + 1];
			items[0] = new DropDownMenuItem<PartialCondition>
			{
				Name = MapInstanceEditorVictoryConditions._locFile.Get("DropDown_GroupCondition", "No associated group condition", true),
				ToolTip = MapInstanceEditorVictoryConditions._locFile.Get("DropDown_GroupCondition_Tip", "Without an associated group condition this partial condition serves no purpose", true),
				SelectFn = delegate(PartialCondition t)
				{
					// NoLinkage is stored to mean that no group is linked.
					t.GroupConditionId = ObjectId.NoLinkage;
				},
				IsSelectedFunction = ((PartialCondition t) => t.GroupConditionId == ObjectId.NoLinkage)
			};
			for (int i = 0; i < InstanceSpecification.i.VictoryConditions.GroupConditions.Count; i++)
			{
				// condition is declared inside the loop so each lambda captures its own group;
				// capturing the shared loop variable i would give Count once the loop ends and
				// index past the list.
				GroupCondition condition = InstanceSpecification.i.VictoryConditions.GroupConditions[i];
				items[i + 1] = new DropDownMenuItem<PartialCondition>
				{
					Name = condition.Header.OneLiner.ToString(),
					ToolTip = condition.Header.Summary.ToString(),
					SelectFn = delegate(PartialCondition t)
					{
						t.GroupConditionId = condition.Id;
					},
					IsSelectedFunction = ((PartialCondition t) => t.GroupConditionId == condition.Id)
				};
			}
			this.DDM_GroupConditionSelector.SetItems(items);
		}

		/// <summary>
		/// Rebuilds every data-driven menu: the three faction menus and the force selector, then
		/// the group selector and the marker selector. Call it after factions, fleets, forces or
		/// markers change, since each item keeps the name it had when built.
		/// </summary>
		public void CreateDropDowns()
		{
			// FactionDropDown(false) is used where a faction must be chosen, and the IncNone
			// variant is used by the condition types that may leave the faction unset.
			this.DDM_Factions = CommonDropDownMenus.FactionDropDown(false);
			this.DDM_FactionsIncNone = CommonDropDownMenus.FactionDropDownIncNone();
			this.DDM_FactionAffected = CommonDropDownMenus.FactionDropDown(false);
			this.DDM_ForceIdSelector = new DropDownMenu<ConditionSettings>();
			IReadOnlyList<WorldStateForce> forces = InstanceSpecification.i.Factions.AllForces();
			List<WorldStateFleet> fleets = InstanceSpecification.i.Factions.AllFleets();
			// Sized for every force plus the no-force entry in slot 0; force i goes to slot i + 1.
			DropDownMenuItem<ConditionSettings>[] items = new DropDownMenuItem<ConditionSettings>[forces.Count + 1];
			items[0] = new DropDownMenuItem<ConditionSettings>
			{
				Name = MapInstanceEditorVictoryConditions._locFile.Get("DropDown_NoForceSelected", "No force selected", true),
				ToolTip = MapInstanceEditorVictoryConditions._locFile.Get("DropDown_NoForceSelected_Tip", "You'll need to select a force for this objective to work", true),
				IsSelectedFunction = ((ConditionSettings t) => t.ForceId == ObjectId.NoLinkage),
				SelectFn = delegate(ConditionSettings t)
				{
					t.ForceId = ObjectId.NoLinkage;
				}
			};
			for (int i = 0; i < forces.Count; i++)
			{
				WorldStateForce force = forces[i];
				// Linear search of the fleet list for the fleet that owns this force, run once per
				// force.
				WorldStateFleet fleet = fleets.FirstOrDefault((WorldStateFleet t) => t.Id == force.FleetId);
				// A force whose fleet or faction cannot be found gets no item, and its slot in
				// items stays null.
				if (fleet != null)
				{
					// The faction is found from the fleet's id, which carries the faction id, and
					// not from the force.
					FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(fleet.Id.FactionId);
					if (faction != null)
					{
						DropDownMenuItem<ConditionSettings> item = new DropDownMenuItem<ConditionSettings>();
						// The label is the faction's coloured name followed by the fleet and force
						// names; the tooltip shows the force id so that forces with the same names
						// can be told apart.
						item.Name = MapInstanceEditorVictoryConditions._locFile.Format("DropDown_FactionName", "{0} {1} {2}", faction.NameWithColorTags(), fleet.Name, force.Name);
						item.ToolTip = MapInstanceEditorVictoryConditions._locFile.Format("DropDown_FactionName_Tip", "ID: {0}", force.Id.ToString());
						item.IsSelectedFunction = ((ConditionSettings t) => t.ForceId == force.Id);
						item.SelectFn = delegate(ConditionSettings t)
						{
							t.ForceId = force.Id;
						};
						items[i + 1] = item;
					}
				}
			}
			this.DDM_ForceIdSelector.SetItems(items);
			this.CreateGroupConditionSelectorDropDownMenu();
			this.CreateMarkerSelectDDM();
		}

		/// <summary>
		/// Lists every instance marker with no empty entry, so the array length equals the marker
		/// count and an instance with no markers gives an empty menu.
		/// </summary>
		private void CreateMarkerSelectDDM()
		{
			this.DDM_MarkerSelect = new DropDownMenu<ConditionSettings>();
			DropDownMenuItem<ConditionSettings>[] items = new DropDownMenuItem<ConditionSettings>[InstanceSpecification.i.MarkerSystem.Markers.Count];
			for (int i = 0; i < items.Length; i++)
			{
				InstanceMarker marker = InstanceSpecification.i.MarkerSystem.Markers[i];
				items[i] = new DropDownMenuItem<ConditionSettings>
				{
					Name = marker.Name,
					ToolTip = marker.Description,
					SelectFn = delegate(ConditionSettings t)
					{
						// The marker condition keeps the chosen marker's id in ForceId, so that
						// field holds either a force id or a marker id depending on ConditionType;
						// changing the type does not clear it.
						t.ForceId = marker.Id;
					},
					IsSelectedFunction = ((ConditionSettings t) => t.ForceId == marker.Id)
				};
			}
			this.DDM_MarkerSelect.SetItems(items);
		}

		public override void NotInUse()
		{
		}

		public override void RegularUpdateEntry()
		{
		}

		/// <summary>
		/// Clears the selection so no editor opens for a condition chosen before the page was left,
		/// then rebuilds the menus so forces, markers and groups changed elsewhere show up.
		/// </summary>
		public override void OnGuiActive()
		{
			// Each setter also clears the other two backing fields.
			this._selectedFull = null;
			this._selectedPartial = null;
			this._selectedGroup = null;
			this.CreateDropDowns();
		}

		/// <summary>
		/// Draws one frame. The select panels run first, so a click this frame is already applied
		/// when the editors below decide what to show; Gui_Delete may likewise null the selection
		/// before the editors are reached. At most one of the three editor blocks runs, because the
		/// selection properties exclude one another.
		/// </summary>
		public override void GUIEntry()
		{
			this.Gui_FullSelect();
			this.Gui_GroupSelect();
			this.Gui_PartialSelect();
			this.Gui_Delete();
			if (this._selectedFull != null)
			{
				// Full conditions get both the header editor and their own settings editor.
				this.Gui_HeaderEdit(this._selectedFull.Header);
				this.Gui_SettingsEdit(this._selectedFull.Settings);
			}
			if (this._selectedGroup != null)
			{
				// A group condition has only a header to edit here.
				this.Gui_HeaderEdit(this._selectedGroup.Header);
			}
			if (this._selectedPartial != null)
			{
				// Partial conditions draw their group selector in the header rectangle in place of
				// a header editor, then their settings.
				this.Gui_PartialEdit(this._selectedPartial);
				this.Gui_SettingsEdit(this._selectedPartial.Settings);
			}
		}

		/// <summary>
		/// Edits the pass/fail outcome, affected faction, one-liner, summary and debrief text of a
		/// header. Each text control returns the current text every frame, so the summary and
		/// debrief fields are assigned every frame even when nothing changed.
		/// </summary>
		private void Gui_HeaderEdit(ConditionHeader header)
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_HeaderEdit), MapInstanceEditorVictoryConditions._locFile.Get("Area_HeaderEditor", "Header Editor", true), SO.STYLE_Panel);
			this._headerScroll = GUILayout.BeginScrollView(this._headerScroll, SO.STYLE_ScrollView);
			MapEditorGuiCommon.DisplayHeader(MapInstanceEditorVictoryConditions._locFile.Get("Header_ConditionIsMet", "When condition is met the result is... (pass or fail)", true), new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Header_ConditionIsMet_Tip", "Specify whether completion of the condition means passing or failing.", true), 200f));
			this.DDM_PassFail.List(header, true);
			MapEditorGuiCommon.DisplayHeader(MapInstanceEditorVictoryConditions._locFile.Get("Header_FollowingFaction", "... for the following faction", true), new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Header_FollowingFaction_Tip", "Which faction is affected by the victory or failure condition?", true), 200f));
			// The faction menu works on ObjectId values, so the getter and setter lambdas capture
			// header to read and write FactionAffected.
			this.DDM_FactionAffected.List((ObjectId t) => header.FactionAffected == t, delegate(ObjectId t)
			{
				header.FactionAffected = t;
			}, Array.Empty<GUILayoutOption>());
			MapEditorGuiCommon.DisplayHeader(MapInstanceEditorVictoryConditions._locFile.Get("Header_LinerDescriptionOf", "One liner description of the condition", true), new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Header_LinerDescriptionOf_Tip", "Simple memorable name for the condition. Displayed in the F1 GUI when instance is running.", true), 200f));
			string oneLiner = GUILayout.TextField(header.OneLiner.ScrapableEnglish, this._ss.STYLE_NameBox, Array.Empty<GUILayoutOption>());
			// The one-liner is the name shown for a group in the partial condition's group menu,
			// so a change rebuilds that menu; comparing first keeps it from being rebuilt every
			// frame.
			if (oneLiner != header.OneLiner.ScrapableEnglish)
			{
				header.OneLiner.ScrapableEnglish = oneLiner;
				this.CreateGroupConditionSelectorDropDownMenu();
			}
			GUILayout.Box(MapInstanceEditorVictoryConditions._locFile.Get("Box_Summary", "Summary", true), SO.STYLE_HeadingBeforeInputBox, Array.Empty<GUILayoutOption>());
			header.Summary.ScrapableEnglish = GUILayout.TextArea(header.Summary.ScrapableEnglish, this._ss.STYLE_DescriptionBox, Array.Empty<GUILayoutOption>());
			GUILayout.Box(MapInstanceEditorVictoryConditions._locFile.Get("Box_Pass/FailDescription", "Pass / Fail Description (Displayed in debrief)", true), SO.STYLE_HeadingBeforeInputBox, Array.Empty<GUILayoutOption>());
			header.PassFailDescription.ScrapableEnglish = GUILayout.TextArea(header.PassFailDescription.ScrapableEnglish, this._ss.STYLE_DescriptionBox, Array.Empty<GUILayoutOption>());
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Draws the settings panel: a live description of the condition, the type menu, then the
		/// inputs for the chosen type. Every numeric type uses FirstArguement and changing the type
		/// sets only ConditionType, so the old number is kept; for example a health threshold of
		/// 0.5 becomes an elapsed time of 0.5 seconds.
		/// </summary>
		private void Gui_SettingsEdit(ConditionSettings settings)
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_SettingsEdit), MapInstanceEditorVictoryConditions._locFile.Get("Area_SettingsEditor", "Settings Editor", true), SO.STYLE_Panel);
			this._settingsScroll = GUILayout.BeginScrollView(this._settingsScroll, SO.STYLE_ScrollView);
			// The description is recomputed by ConditionAssesser for the active instance before
			// the inputs below are drawn, so an edit made this frame shows on the next frame.
			GUILayout.Label(ConditionAssesser.AssessCondition(settings, InstanceSpecification.i, AssessmentType.ActiveInstance).GetDescription(), this._s.STYLE_ConditionDescription, Array.Empty<GUILayoutOption>());
			this.DDM_ConditionType.List(settings, true);
			// Both player-death types take a faction that may be left unset, hence the menu that
			// includes none.
			if (settings.ConditionType == enumConditionType.allplayersoffactiondead)
			{
				this.DDM_FactionsIncNone.List((ObjectId t) => settings.FactionId == t, delegate(ObjectId t)
				{
					settings.FactionId = t;
				}, Array.Empty<GUILayoutOption>());
			}
			else if (settings.ConditionType == enumConditionType.allplayersnotoffactionaredead)
			{
				this.DDM_FactionsIncNone.List((ObjectId t) => settings.FactionId == t, delegate(ObjectId t)
				{
					settings.FactionId = t;
				}, Array.Empty<GUILayoutOption>());
			}
			else if (settings.ConditionType == enumConditionType.noheartstone)
			{
				// The heart stone check needs only the force.
				this.DDM_ForceIdSelector.List(settings, false);
			}
			else if (settings.ConditionType == enumConditionType.forcehealthbelow)
			{
				this.DDM_ForceIdSelector.List(settings, false);
				// Health fraction in steps of 0.05, clamped to 0..1: pressing minus at 0.5 gives
				// 0.45, and pressing plus at 0.98 gives 1.03, which is clamped to 1. The
				// conversion lambda passes 0.5 to ReturnIfSuccess.
				MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditorVictoryConditions._locFile.Get("Option_ForceHealthConditionThreshold", "Force health condition threshold", true), settings.FirstArguement, 2, (float t) => t - 0.05f, (float t) => t + 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(0.5f), (float t) => Mathf.Clamp(t, 0f, 1f), delegate(float t)
				{
					settings.FirstArguement = t;
				}, new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Option_ForceHealthConditionThreshold_Tip", "The condition will be met when the force's health falls below this fraction. A value of 0.5 is generally a good benchmark for rendering a vehicle useless.", true), 200f), false);
			}
			else if (settings.ConditionType == enumConditionType.captureforce)
			{
				// A capture needs both the force and the faction it must end up on; this faction
				// menu has no none entry.
				this.DDM_ForceIdSelector.List(settings, false);
				this.DDM_Factions.List((ObjectId t) => settings.FactionId == t, delegate(ObjectId t)
				{
					settings.FactionId = t;
				}, Array.Empty<GUILayoutOption>());
			}
			else if (settings.ConditionType == enumConditionType.elapsedtime)
			{
				// Seconds in steps of 10, clamped to 0..36000 (ten hours): pressing minus at 5
				// gives -5, which is clamped to 0. The conversion lambda passes 180 to
				// ReturnIfSuccess.
				MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditorVictoryConditions._locFile.Get("Option_ElapsedTimeRequirement", "Elapsed time requirement (seconds)", true), settings.FirstArguement, 0, (float t) => t - 10f, (float t) => t + 10f, (StringToNumConversion s) => s.ReturnIfSuccess(180f), (float t) => Mathf.Clamp(t, 0f, 36000f), delegate(float t)
				{
					settings.FirstArguement = t;
				}, new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Option_ElapsedTimeRequirement_Tip", "The condition will be met when this many seconds have passed.", true), 200f), false);
			}
			else if (settings.ConditionType == enumConditionType.markerReached)
			{
				// The marker menu writes into ForceId (see CreateMarkerSelectDDM), and the faction
				// menu that includes none sets FactionId beside it.
				this.DDM_MarkerSelect.List(settings, false);
				this.DDM_FactionsIncNone.List((ObjectId t) => settings.FactionId == t, delegate(ObjectId t)
				{
					settings.FactionId = t;
				}, Array.Empty<GUILayoutOption>());
			}
			else if (settings.ConditionType == enumConditionType.lostAllTerritory)
			{
				// Lost territory needs only a faction, chosen from the menu without none.
				this.DDM_Factions.List((ObjectId t) => settings.FactionId == t, delegate(ObjectId t)
				{
					settings.FactionId = t;
				}, Array.Empty<GUILayoutOption>());
			}
			else if (settings.ConditionType == enumConditionType.pumpedVolumeAbove)
			{
				this.DDM_ForceIdSelector.List(settings, false);
				// Pumped volume in cubic metres, in steps of 10 and clamped to 0..10000.
				MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditorVictoryConditions._locFile.Get("Option_PumpedVolumeRequired", "Pumped volume required [cubic meters]", true), settings.FirstArguement, 0, (float t) => t - 10f, (float t) => t + 10f, (StringToNumConversion s) => s.ReturnIfSuccess(60f), (float t) => Mathf.Clamp(t, 0f, 10000f), delegate(float t)
				{
					settings.FirstArguement = t;
				}, new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("option_PumpedVolumeRequired_Tip", "The condition will be met when this many cubic meters of volume have been air pumped.", true), 200f), false);
			}
			else if (settings.ConditionType == enumConditionType.enginePowerAbove)
			{
				this.DDM_ForceIdSelector.List(settings, false);
				// Engine power in steps of 10, clamped to 0..100000.
				MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditorVictoryConditions._locFile.Get("Option_EnginePowerRequired", "Engine power required [at 100% usage]", true), settings.FirstArguement, 0, (float t) => t - 10f, (float t) => t + 10f, (StringToNumConversion s) => s.ReturnIfSuccess(200f), (float t) => Mathf.Clamp(t, 0f, 100000f), delegate(float t)
				{
					settings.FirstArguement = t;
				}, new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Option_EnginePowerRequired_Tip", "The condition will be met when the vehicle can produce this much power.", true), 200f), false);
			}
			else if (settings.ConditionType == enumConditionType.laserPowerAbove)
			{
				this.DDM_ForceIdSelector.List(settings, false);
				// Laser energy in steps of 10, clamped to 0..1000000: pressing plus at 999995
				// gives 1000005, which is clamped to 1000000.
				MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditorVictoryConditions._locFile.Get("Option_LaserPowerRequired", "Laser power required", true), settings.FirstArguement, 0, (float t) => t - 10f, (float t) => t + 10f, (StringToNumConversion s) => s.ReturnIfSuccess(200f), (float t) => Mathf.Clamp(t, 0f, 1000000f), delegate(float t)
				{
					settings.FirstArguement = t;
				}, new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Option_LaserPowerRequired_Tip", "The condition will be met when the Multipurpose Lasers blocks store this much CW and Pulsed energy (combined total must exceed this threshold).", true), 200f), false);
			}
			else if (settings.ConditionType == enumConditionType.forceHealthAbove)
			{
				this.DDM_ForceIdSelector.List(settings, false);
				// The same 0..1 fraction control as forcehealthbelow, with its own localisation
				// keys.
				MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditorVictoryConditions._locFile.Get("Option_ForceHealthConditionThreshold2", "Force health condition threshold", true), settings.FirstArguement, 2, (float t) => t - 0.05f, (float t) => t + 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(0.5f), (float t) => Mathf.Clamp(t, 0f, 1f), delegate(float t)
				{
					settings.FirstArguement = t;
				}, new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Option_ForceHealthConditionThreshold2_Tip", "The condition will be met when the force's health is above this fraction.", true), 200f), false);
			}
			// Every branch falls through to here, so each BeginScrollView and BeginArea is closed
			// in matching order, as Unity's GUILayout requires.
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Uses the same rectangle and _headerScroll as Gui_HeaderEdit; the two never draw in the
		/// same frame because a partial selection excludes full and group selections.
		/// </summary>
		private void Gui_PartialEdit(PartialCondition partial)
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_HeaderEdit), MapInstanceEditorVictoryConditions._locFile.Get("Area_HeaderEditor2", "Header Editor", true), SO.STYLE_Panel);
			this._headerScroll = GUILayout.BeginScrollView(this._headerScroll, SO.STYLE_ScrollView);
			this.DDM_GroupConditionSelector.List(partial, true);
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Selecting a full condition drops any group or partial selection, and assigning null
		/// clears all three.
		/// </summary>
		private FullCondition _selectedFull
		{
			get
			{
				return this.__selectedFull;
			}
			set
			{
				this.__selectedFull = value;
				this.__selectedGroup = null;
				this.__selectedPartial = null;
			}
		}

		/// <summary>
		/// Selecting a group condition drops any full or partial selection.
		/// </summary>
		private GroupCondition _selectedGroup
		{
			get
			{
				return this.__selectedGroup;
			}
			set
			{
				this.__selectedGroup = value;
				this.__selectedFull = null;
				this.__selectedPartial = null;
			}
		}

		/// <summary>
		/// Selecting a partial condition drops any full or group selection.
		/// </summary>
		private PartialCondition _selectedPartial
		{
			get
			{
				return this.__selectedPartial;
			}
			set
			{
				this.__selectedPartial = value;
				this.__selectedGroup = null;
				this.__selectedFull = null;
			}
		}

		/// <summary>
		/// Shows a delete button only for the condition that is selected. Removal edits the
		/// specification's list directly and then clears the selection, so the editors drawn later
		/// in GUIEntry skip the removed condition in this frame.
		/// </summary>
		private void Gui_Delete()
		{
			if (this._selectedFull != null || this._selectedGroup != null || this._selectedPartial != null)
			{
				GUILayout.BeginArea(S.Unscale(this._s.R_DeletePanel), MapInstanceEditorVictoryConditions._locFile.Get("Area_Delete", "Delete", true), SO.STYLE_Panel);
				// The button label embeds the condition's one-liner so the user sees which
				// condition will go.
				if (this._selectedFull != null && MapEditorGuiCommon.DeleteButton(MapInstanceEditorVictoryConditions._locFile.Format("Button_DeleteSelected", "Delete selected ({0})", new object[]
				{
					this._selectedFull.Header.OneLiner
				}), new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Button_DeleteSelected_Tip", "Permanently remove this full condition", true), 200f)))
				{
					InstanceSpecification.i.VictoryConditions.FullConditions.Remove(this._selectedFull);
					this._selectedFull = null;
				}
				if (this._selectedGroup != null && MapEditorGuiCommon.DeleteButton(MapInstanceEditorVictoryConditions._locFile.Format("Button_DeleteSelected2", "Delete selected ({0})", new object[]
				{
					this._selectedGroup.Header.OneLiner
				}), new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Button_DeleteSelected2_Tip", "Permanently remove this group condition", true), 200f)))
				{
					InstanceSpecification.i.VictoryConditions.GroupConditions.Remove(this._selectedGroup);
					this._selectedGroup = null;
				}
				if (this._selectedPartial != null && MapEditorGuiCommon.DeleteButton(MapInstanceEditorVictoryConditions._locFile.Get("Button_DeleteSelectedPartialCondition", "Delete selected partial condition", true), new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Button_DeleteSelectedPartialCondition_Tip", "Permanently remove this partial condition", true), 200f)))
				{
					InstanceSpecification.i.VictoryConditions.PartialConditions.Remove(this._selectedPartial);
					this._selectedPartial = null;
				}
				GUILayout.EndArea();
			}
		}

		/// <summary>
		/// Lists full conditions by one-liner, with the summary as tooltip, and adds new ones on
		/// request.
		/// </summary>
		private void Gui_FullSelect()
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_FullSelectPanel), MapInstanceEditorVictoryConditions._locFile.Get("Area_Full", "Full", true), SO.STYLE_Panel);
			this._fullScroll = GUILayout.BeginScrollView(this._fullScroll, SO.STYLE_ScrollView);
			foreach (FullCondition full in InstanceSpecification.i.VictoryConditions.FullConditions)
			{
				bool isSelected = this._selectedFull == full;
				if (MapEditorGuiCommon.ObjectForSelection(full.Header.OneLiner.ToString(), new ToolTip(full.Header.Summary.ToString(), 200f), isSelected, false, false))
				{
					// Clicking the selected row deselects it; clicking any other row selects that
					// one.
					this._selectedFull = (isSelected ? null : full);
				}
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditorVictoryConditions._locFile.Get("Button_NewFullCondition", "Add a new full condition", true), new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Button_NewFullCondition_Tip", "Full conditions create a win or loss for a team based on a single event. Use group and partial conditions if you want the win or loss to depend on a combination of events.", true), 200f)))
			{
				// The value AddFullCondition gives back becomes the selection, so its editors open
				// at once.
				this._selectedFull = InstanceSpecification.i.VictoryConditions.AddFullCondition(new FullCondition());
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Lists group conditions and adds new ones, in the same way as Gui_FullSelect.
		/// </summary>
		private void Gui_GroupSelect()
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_GroupSelectPanel), MapInstanceEditorVictoryConditions._locFile.Get("Area_Group", "Group", true), SO.STYLE_Panel);
			this._groupScroll = GUILayout.BeginScrollView(this._groupScroll, SO.STYLE_ScrollView);
			foreach (GroupCondition group in InstanceSpecification.i.VictoryConditions.GroupConditions)
			{
				bool isSelected = this._selectedGroup == group;
				if (MapEditorGuiCommon.ObjectForSelection(group.Header.OneLiner.ToString(), new ToolTip(group.Header.Summary.ToString(), 200f), isSelected, false, false))
				{
					this._selectedGroup = (isSelected ? null : group);
				}
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditorVictoryConditions._locFile.Get("Button_NewGroupCondition", "Add a new group condition", true), new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Button_NewGroupCondition_Tip", "Group conditions check to see if all of the partial conditions associated with them are met and then triger the win/loss of the game. Use full conditions if you want to trigger the win/loss of the game based on a single event.", true), 200f)))
			{
				this._selectedGroup = InstanceSpecification.i.VictoryConditions.AddGroupCondition(new GroupCondition());
				// A new group must appear in the partial condition's group menu, so that menu is
				// rebuilt.
				this.CreateGroupConditionSelectorDropDownMenu();
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Lists partial conditions, each labelled with its group's one-liner and the assessed
		/// description, adds new ones, and can move the selected one to the top of the list.
		/// </summary>
		private void Gui_PartialSelect()
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_PartialSelectPanel), MapInstanceEditorVictoryConditions._locFile.Get("Area_Partial", "Partial", true), SO.STYLE_Panel);
			this._partialScroll = GUILayout.BeginScrollView(this._partialScroll, SO.STYLE_ScrollView);
			foreach (PartialCondition partial in InstanceSpecification.i.VictoryConditions.PartialConditions)
			{
				bool isSelected = this._selectedPartial == partial;
				GroupCondition groupCondition = InstanceSpecification.i.VictoryConditions.GetGroupCondition(partial.GroupConditionId);
				// When GetGroupCondition gives null for the stored id, the broken-link text is
				// used as the prefix.
				string prefix = (groupCondition != null) ? MapInstanceEditorVictoryConditions._locFile.Format("String_OneLiner", "{0}: ", groupCondition.Header.OneLiner) : MapInstanceEditorVictoryConditions._locFile.Get("String_BrokenLink", "Broken link to group Id: ", true);
				string label = prefix + ConditionAssesser.AssessCondition(partial.Settings, InstanceSpecification.i, AssessmentType.ActiveInstance).GetDescription();
				// Partial rows carry no tooltip; the label itself already holds the assessed
				// description.
				if (MapEditorGuiCommon.ObjectForSelection(label, (ToolTip)null, isSelected, false, false))
				{
					this._selectedPartial = (isSelected ? null : partial);
				}
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditorVictoryConditions._locFile.Get("Button_NewPartialCondition", "Add a new partial condition", true), new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Button_NewPartialCondition_Tip", "Partial conditions link up to group conditions and allow a combination of different conditions to trigger the win or loss of the game", true), 200f)))
			{
				this._selectedPartial = InstanceSpecification.i.VictoryConditions.AddPartialCondition(new PartialCondition());
			}
			if (this._selectedPartial != null && MapEditorGuiCommon.StandardButton(MapInstanceEditorVictoryConditions._locFile.Get("Button_PushThisCondition", "Push this condition to the top of the list!", true), new ToolTip(MapInstanceEditorVictoryConditions._locFile.Get("Button_PushThisCondition_Tip", "Order in all things.", true), 200f)))
			{
				// Moves the selection to index 0 by a Remove followed by an Insert; this runs
				// after the foreach has ended, so the list is not changed while it is being
				// enumerated.
				InstanceSpecification.i.VictoryConditions.PartialConditions.Remove(this._selectedPartial);
				InstanceSpecification.i.VictoryConditions.PartialConditions.Insert(0, this._selectedPartial);
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Shared localisation file; every visible string goes through it with an English fallback.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Maps_MapInstanceEditor_VictoryConditions");

		private DropDownMenu<ConditionHeader> DDM_PassFail;

		/// <summary>
		/// Faction menu without a none entry, used by the capture and lost-territory conditions.
		/// </summary>
		private DropDownMenuAlt<ObjectId> DDM_Factions;

		/// <summary>
		/// Faction menu with a none entry, used by the player-death and marker conditions.
		/// </summary>
		private DropDownMenuAlt<ObjectId> DDM_FactionsIncNone;

		/// <summary>
		/// Faction menu for the affected faction in Gui_HeaderEdit.
		/// </summary>
		private DropDownMenuAlt<ObjectId> DDM_FactionAffected;

		private DropDownMenu<ConditionSettings> DDM_ConditionType;

		/// <summary>
		/// Force menu; slot 0 is the no-force entry.
		/// </summary>
		private DropDownMenu<ConditionSettings> DDM_ForceIdSelector;

		/// <summary>
		/// Group menu for partial conditions; slot 0 is the unlinked entry.
		/// </summary>
		private DropDownMenu<PartialCondition> DDM_GroupConditionSelector;

		/// <summary>
		/// Marker menu; it writes the marker id into ConditionSettings.ForceId.
		/// </summary>
		private DropDownMenu<ConditionSettings> DDM_MarkerSelect;

		/// <summary>
		/// Style asset that supplies this page's panel rectangles and the condition description
		/// style.
		/// </summary>
		private SO_MapInstanceEditorVictoryConditions _s;

		/// <summary>
		/// Faction setup style asset, used here only for the name and description text boxes.
		/// </summary>
		private SO_MapEditorFactionSetup _ss;

		/// <summary>
		/// Scroll position shared by the header editor and the partial editor; GUILayout returns
		/// the new position each frame, so it is kept in a field.
		/// </summary>
		private Vector2 _headerScroll = Vector2.zero;

		private Vector2 _settingsScroll = Vector2.zero;

		private Vector2 _fullScroll = Vector2.zero;

		private Vector2 _groupScroll = Vector2.zero;

		private Vector2 _partialScroll = Vector2.zero;

		/// <summary>
		/// Backing fields for the selection properties; write them through the properties so that
		/// at most one stays set.
		/// </summary>
		private FullCondition __selectedFull = null;

		private GroupCondition __selectedGroup = null;

		private PartialCondition __selectedPartial = null;
	}
}
