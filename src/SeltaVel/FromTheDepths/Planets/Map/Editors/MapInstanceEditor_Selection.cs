/*
 * Runs the map editor panel that lists a planet's instances in four groups (designer, campaign,
 * mission and multiplayer) and lets the user pick, create, duplicate, reorder and delete them,
 * then edit the selected one's header and common settings. The selection lives in the static
 * InstanceSpecification.i, and the drawing methods read and write the chosen instance through it.
 * The constructor builds the settings drop-downs once; on each IMGUI call GUIEntry draws the
 * panels, which bind those menus to the current header or its CommonSettings and write edits
 * straight into that object. Selecting, launching a preview UI and saving the planet go through
 * PushIntoInstance, which stores board section ownership into the selected instance before it is
 * handed on, while SelectNewInstance lays the incoming instance's territory onto the world board
 * layout.
 */
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Core.Id;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Modes.Campaign.LaunchingUi;
using SeltaVel.Ftd.Modes.Missions.UI.New;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using System;
using System.Collections.Generic;
using SeltaVel.Ui.Consoles.Examples;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	/// <summary>
	/// A map editor sub-panel whose behaviour runs from GUIEntry and OnGuiActive. The NotInUse and
	/// RegularUpdateEntry overrides are empty, so nothing happens between GUI calls. All state
	/// apart from the drop-down menus and scroll offsets is shared through statics: the selected
	/// instance in InstanceSpecification.i, the planet in Planet.i and the world board in
	/// WorldSpecification.i.
	/// </summary>
	public class MapInstanceEditor_Selection : MapEditorSubGUI
	{
		/// <summary>
		/// The static constructor runs once, before the first instance is built or a static member
		/// is used. Every Get and Format call on _locFile in the constructor and the GUI methods
		/// therefore finds the file already loaded. Each of those calls passes a key and an English
		/// fallback text.
		/// </summary>
		static MapInstanceEditor_Selection()
		{
			MapInstanceEditor_Selection._locFile = Loc.GetFile("Maps_MapInstanceEditor_Selection");
		}

		/// <summary>
		/// Builds every drop-down menu once, so the per-frame drawing only binds and lists them.
		/// There are two kinds of menu. DropDownMenuAlt items carry a plain value in
		/// ObjectForAction and are listed later with a predicate and a setter. DropDownMenu items
		/// carry their own SelectFn and IsSelectedFunction lambdas, which act on whatever object is
		/// later passed to List. Each item is written into its array at a named index, and that
		/// index is its position in the array handed to SetItems.
		/// </summary>
		public MapInstanceEditor_Selection(SO_MapEditor SO)
		{
			this.SO = SO;
			// A static handle to the most recently constructed editor. A second construction
			// replaces it.
			MapInstanceEditor_Selection.me = this;
			// The name and description box styles used by Gui_InstanceEdit come from this
			// faction-setup asset, not from SO.
			this._ss = LazyLoader.MapEditor_FactionSetup.Get();
			// Built here so the field holds a usable menu right away. OnGuiActive replaces it with
			// a fresh faction menu each time it runs. Only the mission panel lists it.
			this.DDM_FactionSelect = CommonDropDownMenus.FactionDropDown(false);
			// A value menu with two items, Off at index 0 and Replenish at index 1.
			// Gui_CommonHeader copies the clicked value into CommonSettings.MaterialCapType
			// through its own setter lambda, so the items themselves hold no setter.
			this.DDM_MaterialCapType = new DropDownMenuAlt<MaterialCapType>(TextAnchor.MiddleCenter);
			DropDownMenuAlt<MaterialCapType> ddm_MaterialCapType = this.DDM_MaterialCapType;
			DropDownMenuAltItem<MaterialCapType>[] materialCapTypeItems = new DropDownMenuAltItem<MaterialCapType>[2];
			int materialCapTypeOffIndex = 0;
			DropDownMenuAltItem<MaterialCapType> materialCapTypeOffItem = new DropDownMenuAltItem<MaterialCapType>();
			materialCapTypeOffItem.ObjectForAction = MaterialCapType.Off;
			materialCapTypeOffItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_MaterialReplenishmentOff", "Material replenishment off", true);
			materialCapTypeOffItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_MaterialReplenishmentOff_Tip", "Turn off the replenishment of resource zones", true);
			materialCapTypeItems[materialCapTypeOffIndex] = materialCapTypeOffItem;
			int materialCapTypeReplenishIndex = 1;
			DropDownMenuAltItem<MaterialCapType> materialCapTypeReplenishItem = new DropDownMenuAltItem<MaterialCapType>();
			materialCapTypeReplenishItem.ObjectForAction = MaterialCapType.Replenish;
			materialCapTypeReplenishItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_MaterialReplenishmentOn", "Material replenishment ON", true);
			materialCapTypeReplenishItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_MaterialReplenishmentOn_Tip", "Turn on the replenishment of resource zones", true);
			materialCapTypeItems[materialCapTypeReplenishIndex] = materialCapTypeReplenishItem;
			// SetItems takes the finished array. Every slot must be filled before this call,
			// because each index is assigned by hand above.
			ddm_MaterialCapType.SetItems(materialCapTypeItems);
			// A value menu for the reference frame, with Roaming at index 0 and InstanceOrigin at
			// index 1. Gui_CommonHeader binds it to CommonSettings.ReferenceFrameType with a
			// predicate and setter, as it does for the material cap menu.
			this.DDM_ReferenceFramemode = new DropDownMenuAlt<ReferenceFrameMode>(TextAnchor.MiddleCenter);
			DropDownMenuAlt<ReferenceFrameMode> ddm_ReferenceFramemode = this.DDM_ReferenceFramemode;
			DropDownMenuAltItem<ReferenceFrameMode>[] referenceFrameModeItems = new DropDownMenuAltItem<ReferenceFrameMode>[2];
			int referenceFrameModeRoamingIndex = 0;
			DropDownMenuAltItem<ReferenceFrameMode> referenceFrameModeRoamingItem = new DropDownMenuAltItem<ReferenceFrameMode>();
			referenceFrameModeRoamingItem.ObjectForAction = ReferenceFrameMode.Roaming;
			referenceFrameModeRoamingItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_RefFrameRoaming", "Coordinate system moves with camera to avoid flickering", true);
			referenceFrameModeRoamingItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_RefFrameRoaming_Tip", "Standard single player logic.. avoids the 'space kraken' effect", true);
			referenceFrameModeItems[referenceFrameModeRoamingIndex] = referenceFrameModeRoamingItem;
			int referenceFrameModeInstanceOriginIndex = 1;
			DropDownMenuAltItem<ReferenceFrameMode> referenceFrameModeInstanceOriginItem = new DropDownMenuAltItem<ReferenceFrameMode>();
			referenceFrameModeInstanceOriginItem.ObjectForAction = ReferenceFrameMode.InstanceOrigin;
			referenceFrameModeInstanceOriginItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_RefFrameInstance", "Coordinate system locked to instance origin", true);
			referenceFrameModeInstanceOriginItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_RefFrameInstance_Tip", "Useful in a multiplayer match focused around a central point to get the best experience for all players.", true);
			referenceFrameModeItems[referenceFrameModeInstanceOriginIndex] = referenceFrameModeInstanceOriginItem;
			ddm_ReferenceFramemode.SetItems(referenceFrameModeItems);
			// The luck, bribing, build mode, build bar and fog-of-war menus are built with the
			// editor's SO drop-down box and list styles. The menus from the heartstone requirement
			// onwards use the parameterless constructor.
			this.DDM_Lucky = new DropDownMenu<InstanceConstants>(SO.STYLE_DropDownBox, SO.STYLE_DropDownList);
			DropDownMenu<InstanceConstants> ddm_Lucky = this.DDM_Lucky;
			DropDownMenuItem<InstanceConstants>[] luckyItems = new DropDownMenuItem<InstanceConstants>[2];
			int luckyLeaderboardIndex = 0;
			DropDownMenuItem<InstanceConstants> luckyLeaderboardItem = new DropDownMenuItem<InstanceConstants>();
			luckyLeaderboardItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_LeaderboardPosition", "Leaderboard position for luck", true);
			luckyLeaderboardItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_LeaderboardPosition_Tip", "Factions with players on them can get luck via standard leaderboard technique.", true);
			// Each DropDownMenu item pairs a setter with a test on the same field and enum value.
			// Keep each pair matched, or the item the menu treats as current will differ from the
			// value actually stored. Here Leaderboard is at index 0 and Off at index 1.
			luckyLeaderboardItem.SelectFn = ((InstanceConstants T) => T.LuckyMechanic = LuckyMechanic.Leaderboard);
			luckyLeaderboardItem.IsSelectedFunction = ((InstanceConstants T) => T.LuckyMechanic == LuckyMechanic.Leaderboard);
			luckyItems[luckyLeaderboardIndex] = luckyLeaderboardItem;
			int luckyOffIndex = 1;
			DropDownMenuItem<InstanceConstants> luckyOffItem = new DropDownMenuItem<InstanceConstants>();
			luckyOffItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_NoLuck", "No luck", true);
			luckyOffItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_NoLuck_Tip", "No faction will roll for lucky events", true);
			luckyOffItem.SelectFn = ((InstanceConstants T) => T.LuckyMechanic = LuckyMechanic.Off);
			luckyOffItem.IsSelectedFunction = ((InstanceConstants T) => T.LuckyMechanic == LuckyMechanic.Off);
			luckyItems[luckyOffIndex] = luckyOffItem;
			ddm_Lucky.SetItems(luckyItems);
			// Bribing rules with two cases: NoBribing at index 0 and FullUiBribing at index 1.
			// Both write InstanceConstants.BribingRules.
			this.DDM_Bribing = new DropDownMenu<InstanceConstants>(SO.STYLE_DropDownBox, SO.STYLE_DropDownList);
			DropDownMenu<InstanceConstants> ddm_Bribing = this.DDM_Bribing;
			DropDownMenuItem<InstanceConstants>[] bribingItems = new DropDownMenuItem<InstanceConstants>[2];
			int bribingNoBribingIndex = 0;
			DropDownMenuItem<InstanceConstants> bribingNoBribingItem = new DropDownMenuItem<InstanceConstants>();
			bribingNoBribingItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_NoBribingInCampaign", "No bribing in campaign", true);
			bribingNoBribingItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_NoBribingInCampaign_Tip", "Disable the ability for the player to bribe factions to like or dislike each other- or like him.", true);
			bribingNoBribingItem.SelectFn = ((InstanceConstants T) => T.BribingRules = BribingRules.NoBribing);
			bribingNoBribingItem.IsSelectedFunction = ((InstanceConstants T) => T.BribingRules == BribingRules.NoBribing);
			bribingItems[bribingNoBribingIndex] = bribingNoBribingItem;
			int bribingFullUiBribingIndex = 1;
			DropDownMenuItem<InstanceConstants> bribingFullUiBribingItem = new DropDownMenuItem<InstanceConstants>();
			bribingFullUiBribingItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_FullUiBasedBribing", "Full UI based bribing in campaign", true);
			bribingFullUiBribingItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_FullUiBasedBribing_Tip", "Allow the player to bribe everyone at all times.", true);
			bribingFullUiBribingItem.SelectFn = ((InstanceConstants T) => T.BribingRules = BribingRules.FullUiBribing);
			bribingFullUiBribingItem.IsSelectedFunction = ((InstanceConstants T) => T.BribingRules == BribingRules.FullUiBribing);
			bribingItems[bribingFullUiBribingIndex] = bribingFullUiBribingItem;
			ddm_Bribing.SetItems(bribingItems);
			// Build mode rules with two cases: Enabled at index 0 and Disabled at index 1. Both
			// write InstanceConstants.BuildModeRules.
			this.DDM_BuildMode = new DropDownMenu<InstanceConstants>(SO.STYLE_DropDownBox, SO.STYLE_DropDownList);
			DropDownMenu<InstanceConstants> ddm_BuildMode = this.DDM_BuildMode;
			DropDownMenuItem<InstanceConstants>[] buildModeItems = new DropDownMenuItem<InstanceConstants>[2];
			int buildModeEnabledIndex = 0;
			DropDownMenuItem<InstanceConstants> buildModeEnabledItem = new DropDownMenuItem<InstanceConstants>();
			buildModeEnabledItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_FullBuilding", "Full building", true);
			buildModeEnabledItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_FullBuilding_Tip", "Allow building and all associated things.", true);
			buildModeEnabledItem.SelectFn = ((InstanceConstants T) => T.BuildModeRules = BuildModeRules.Enabled);
			buildModeEnabledItem.IsSelectedFunction = ((InstanceConstants T) => T.BuildModeRules == BuildModeRules.Enabled);
			buildModeItems[buildModeEnabledIndex] = buildModeEnabledItem;
			int buildModeDisabledIndex = 1;
			DropDownMenuItem<InstanceConstants> buildModeDisabledItem = new DropDownMenuItem<InstanceConstants>();
			buildModeDisabledItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_BuildingDisabled", "Building disabled", true);
			buildModeDisabledItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_BuildingDisabled_Tip", "Building and retrofitting are disabled.", true);
			buildModeDisabledItem.SelectFn = ((InstanceConstants T) => T.BuildModeRules = BuildModeRules.Disabled);
			buildModeDisabledItem.IsSelectedFunction = ((InstanceConstants T) => T.BuildModeRules == BuildModeRules.Disabled);
			buildModeItems[buildModeDisabledIndex] = buildModeDisabledItem;
			ddm_BuildMode.SetItems(buildModeItems);
			// Build bar rules with two cases: Full at index 0 and InstanceOnly at index 1. Both
			// write InstanceConstants.BuildBarRules.
			this.DDM_BuildBar = new DropDownMenu<InstanceConstants>(SO.STYLE_DropDownBox, SO.STYLE_DropDownList);
			DropDownMenu<InstanceConstants> ddm_BuildBar = this.DDM_BuildBar;
			DropDownMenuItem<InstanceConstants>[] buildBarItems = new DropDownMenuItem<InstanceConstants>[2];
			int buildBarFullIndex = 0;
			DropDownMenuItem<InstanceConstants> buildBarFullItem = new DropDownMenuItem<InstanceConstants>();
			buildBarFullItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_FullBuildBar", "Full build bar", true);
			buildBarFullItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_FullBuildBar_Tip", "Merge the player's build bar with the instance default build bar", true);
			buildBarFullItem.SelectFn = ((InstanceConstants T) => T.BuildBarRules = BuildBarRules.Full);
			buildBarFullItem.IsSelectedFunction = ((InstanceConstants T) => T.BuildBarRules == BuildBarRules.Full);
			buildBarItems[buildBarFullIndex] = buildBarFullItem;
			int buildBarInstanceOnlyIndex = 1;
			DropDownMenuItem<InstanceConstants> buildBarInstanceOnlyItem = new DropDownMenuItem<InstanceConstants>();
			buildBarInstanceOnlyItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_InstanceOnly", "Instance only (RTS mode)", true);
			buildBarInstanceOnlyItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_InstanceOnly_Tip", "Display just the build bar defined in the instance- with no abilities to modify it. Loading a construct from the main menu in a campaign is also now disabled.", true);
			buildBarInstanceOnlyItem.SelectFn = ((InstanceConstants T) => T.BuildBarRules = BuildBarRules.InstanceOnly);
			buildBarInstanceOnlyItem.IsSelectedFunction = ((InstanceConstants T) => T.BuildBarRules == BuildBarRules.InstanceOnly);
			buildBarItems[buildBarInstanceOnlyIndex] = buildBarInstanceOnlyItem;
			ddm_BuildBar.SetItems(buildBarItems);
			this.DDM_FogOfWarType = new DropDownMenu<InstanceConstants>(SO.STYLE_DropDownBox, SO.STYLE_DropDownList);
			DropDownMenu<InstanceConstants> ddm_FogOfWarType = this.DDM_FogOfWarType;
			// This menu has three slots: Standard at 0, None at 1 and VisibleOrDiscovered at 2.
			// The array length must equal the highest index plus one. If an item is added without
			// growing the array, its assignment throws IndexOutOfRangeException during
			// construction.
			DropDownMenuItem<InstanceConstants>[] fogOfWarTypeItems = new DropDownMenuItem<InstanceConstants>[3];
			int fogOfWarTypeStandardIndex = 0;
			DropDownMenuItem<InstanceConstants> fogOfWarTypeStandardItem = new DropDownMenuItem<InstanceConstants>();
			fogOfWarTypeStandardItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_StandardFogOfWar", "Standard Fog of War", true);
			fogOfWarTypeStandardItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_StandardFogOfWar_Tip", "Includes the hidden, discovered and visible states", true);
			fogOfWarTypeStandardItem.SelectFn = ((InstanceConstants T) => T.FogOfWarType = FogOfWarType.Standard);
			fogOfWarTypeStandardItem.IsSelectedFunction = ((InstanceConstants T) => T.FogOfWarType == FogOfWarType.Standard);
			fogOfWarTypeItems[fogOfWarTypeStandardIndex] = fogOfWarTypeStandardItem;
			int fogOfWarTypeNoneIndex = 1;
			DropDownMenuItem<InstanceConstants> fogOfWarTypeNoneItem = new DropDownMenuItem<InstanceConstants>();
			fogOfWarTypeNoneItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_NoFogOfWar", "No Fog of War", true);
			fogOfWarTypeNoneItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_NoFogOfWar_Tip", "Everything visible all of the time", true);
			fogOfWarTypeNoneItem.SelectFn = ((InstanceConstants T) => T.FogOfWarType = FogOfWarType.None);
			fogOfWarTypeNoneItem.IsSelectedFunction = ((InstanceConstants T) => T.FogOfWarType == FogOfWarType.None);
			fogOfWarTypeItems[fogOfWarTypeNoneIndex] = fogOfWarTypeNoneItem;
			int fogOfWarTypeVisibleOrDiscoveredIndex = 2;
			DropDownMenuItem<InstanceConstants> fogOfWarTypeVisibleOrDiscoveredItem = new DropDownMenuItem<InstanceConstants>();
			fogOfWarTypeVisibleOrDiscoveredItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_EasyFogOfWar", "Easy Fog of War", true);
			fogOfWarTypeVisibleOrDiscoveredItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_EasyFogOfWar_Tip", "Everything is discovered to begin with- so you can see the terrain. Enemy forces still need to be visible to be seen however.", true);
			fogOfWarTypeVisibleOrDiscoveredItem.SelectFn = ((InstanceConstants T) => T.FogOfWarType = FogOfWarType.VisibleOrDiscovered);
			fogOfWarTypeVisibleOrDiscoveredItem.IsSelectedFunction = ((InstanceConstants T) => T.FogOfWarType == FogOfWarType.VisibleOrDiscovered);
			fogOfWarTypeItems[fogOfWarTypeVisibleOrDiscoveredIndex] = fogOfWarTypeVisibleOrDiscoveredItem;
			ddm_FogOfWarType.SetItems(fogOfWarTypeItems);
			// From here on the menus use the default constructor, and their lambdas name the
			// parameter t instead of T; the binding works the same way. Heartstone requirement has
			// None at index 0 and Standard at index 1.
			this.DDM_HeartStoneRequirement = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_HeartStoneRequirement = this.DDM_HeartStoneRequirement;
			DropDownMenuItem<InstanceConstants>[] heartStoneRequirementItems = new DropDownMenuItem<InstanceConstants>[2];
			int heartStoneRequirementNoneIndex = 0;
			DropDownMenuItem<InstanceConstants> heartStoneRequirementNoneItem = new DropDownMenuItem<InstanceConstants>();
			heartStoneRequirementNoneItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_NoHeartstoneRequirement", "No Heartstone Requirement for player", true);
			heartStoneRequirementNoneItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_NoHeartstoneRequirement_Tip", "The player character can survive without recharging at a heart stone", true);
			heartStoneRequirementNoneItem.SelectFn = ((InstanceConstants t) => t.HeartStoneRequirement = HeartStoneRequirement.None);
			heartStoneRequirementNoneItem.IsSelectedFunction = ((InstanceConstants t) => t.HeartStoneRequirement == HeartStoneRequirement.None);
			heartStoneRequirementItems[heartStoneRequirementNoneIndex] = heartStoneRequirementNoneItem;
			int heartStoneRequirementStandardIndex = 1;
			DropDownMenuItem<InstanceConstants> heartStoneRequirementStandardItem = new DropDownMenuItem<InstanceConstants>();
			heartStoneRequirementStandardItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_PlayersRecharge", "Players recharge at heartstone", true);
			heartStoneRequirementStandardItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_PlayersRecharge_Tip", "The player character cannot survive without recharging at a heart stone", true);
			heartStoneRequirementStandardItem.SelectFn = ((InstanceConstants t) => t.HeartStoneRequirement = HeartStoneRequirement.Standard);
			heartStoneRequirementStandardItem.IsSelectedFunction = ((InstanceConstants t) => t.HeartStoneRequirement == HeartStoneRequirement.Standard);
			heartStoneRequirementItems[heartStoneRequirementStandardIndex] = heartStoneRequirementStandardItem;
			ddm_HeartStoneRequirement.SetItems(heartStoneRequirementItems);
			// Warp ability, with On at index 0 and Off at index 1. Both write
			// InstanceConstants.WarpAbility.
			this.DDM_WarpAbility = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_WarpAbility = this.DDM_WarpAbility;
			DropDownMenuItem<InstanceConstants>[] warpAbilityItems = new DropDownMenuItem<InstanceConstants>[2];
			int warpAbilityOnIndex = 0;
			DropDownMenuItem<InstanceConstants> warpAbilityOnItem = new DropDownMenuItem<InstanceConstants>();
			warpAbilityOnItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_WarpingEnabled", "Warping Enabled", true);
			warpAbilityOnItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_WarpingEnabled_Tip", "The player character can warp to vehicles on his own team", true);
			warpAbilityOnItem.SelectFn = ((InstanceConstants t) => t.WarpAbility = WarpAbility.On);
			warpAbilityOnItem.IsSelectedFunction = ((InstanceConstants t) => t.WarpAbility == WarpAbility.On);
			warpAbilityItems[warpAbilityOnIndex] = warpAbilityOnItem;
			int warpAbilityOffIndex = 1;
			DropDownMenuItem<InstanceConstants> warpAbilityOffItem = new DropDownMenuItem<InstanceConstants>();
			warpAbilityOffItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_WarpingDisabled", "Warping Disabled", true);
			warpAbilityOffItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_WarpingDisabled_Tip", "The player character can not warp (but may still use teleport pad blocks)", true);
			warpAbilityOffItem.SelectFn = ((InstanceConstants t) => t.WarpAbility = WarpAbility.Off);
			warpAbilityOffItem.IsSelectedFunction = ((InstanceConstants t) => t.WarpAbility == WarpAbility.Off);
			warpAbilityItems[warpAbilityOffIndex] = warpAbilityOffItem;
			ddm_WarpAbility.SetItems(warpAbilityItems);
			this.DDM_ConstructableCleanUp = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_ConstructableCleanUp = this.DDM_ConstructableCleanUp;
			// Four cleanup cases at indices 0 to 3: Off, Ai, All and AllHeartStone. They write
			// InstanceConstants.ConstructableCleanUp.
			DropDownMenuItem<InstanceConstants>[] constructableCleanUpItems = new DropDownMenuItem<InstanceConstants>[4];
			int constructableCleanUpOffIndex = 0;
			DropDownMenuItem<InstanceConstants> constructableCleanUpOffItem = new DropDownMenuItem<InstanceConstants>();
			constructableCleanUpOffItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_ConstructsNeverAutoscrapped", "Constructables never autoscrapped", true);
			constructableCleanUpOffItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_ConstructsNeverAutoscrapped_Tip", "Constructables will never be auto scrapped. This is appropriate for most story missions and most designer modes.", true);
			constructableCleanUpOffItem.SelectFn = ((InstanceConstants t) => t.ConstructableCleanUp = ConstructableCleanUp.Off);
			constructableCleanUpOffItem.IsSelectedFunction = ((InstanceConstants t) => t.ConstructableCleanUp == ConstructableCleanUp.Off);
			constructableCleanUpItems[constructableCleanUpOffIndex] = constructableCleanUpOffItem;
			int constructableCleanUpAiIndex = 1;
			DropDownMenuItem<InstanceConstants> constructableCleanUpAiItem = new DropDownMenuItem<InstanceConstants>();
			constructableCleanUpAiItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_AiConstructsAutoscrapped", "AI faction Constructables autoscrapped", true);
			constructableCleanUpAiItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_AiConstructsAutoscrapped_Tip", "AI faction Constructables will be auto scrapped when too much damage is taken. This is appropriate for most campaigns.", true);
			constructableCleanUpAiItem.SelectFn = ((InstanceConstants t) => t.ConstructableCleanUp = ConstructableCleanUp.Ai);
			constructableCleanUpAiItem.IsSelectedFunction = ((InstanceConstants t) => t.ConstructableCleanUp == ConstructableCleanUp.Ai);
			constructableCleanUpItems[constructableCleanUpAiIndex] = constructableCleanUpAiItem;
			int constructableCleanUpAllIndex = 2;
			DropDownMenuItem<InstanceConstants> constructableCleanUpAllItem = new DropDownMenuItem<InstanceConstants>();
			constructableCleanUpAllItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_AllConstructsAutoscrapped", "All Constructables autoscrapped", true);
			constructableCleanUpAllItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_AllConstructsAutoscrapped_Tip", "All faction Constructables will be auto scrapped when too much damage is taken. This is appropriate for some hardcore campaigns. Player team equipment will not be destroyed when the AI is disabled, as it is assumed that the player can take control.", true);
			constructableCleanUpAllItem.SelectFn = ((InstanceConstants t) => t.ConstructableCleanUp = ConstructableCleanUp.All);
			constructableCleanUpAllItem.IsSelectedFunction = ((InstanceConstants t) => t.ConstructableCleanUp == ConstructableCleanUp.All);
			constructableCleanUpItems[constructableCleanUpAllIndex] = constructableCleanUpAllItem;
			int constructableCleanUpAllHeartStoneIndex = 3;
			DropDownMenuItem<InstanceConstants> constructableCleanUpAllHeartStoneItem = new DropDownMenuItem<InstanceConstants>();
			constructableCleanUpAllHeartStoneItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_AllConstructsAutoscrappedHeartstone", "All Constructables autoscrapped (+Heartstone)", true);
			constructableCleanUpAllHeartStoneItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_AllConstructsAutoscrappedHeartstone_Tip", "All faction Constructables will be auto scrapped when too much damage is taken, and if they are missing a heartstone. This is appropriate for some hardcore campaigns. Player team equipment will not be destroyed when the AI is disabled, as it is assumed that the player can take control.", true);
			constructableCleanUpAllHeartStoneItem.SelectFn = ((InstanceConstants t) => t.ConstructableCleanUp = ConstructableCleanUp.AllHeartStone);
			constructableCleanUpAllHeartStoneItem.IsSelectedFunction = ((InstanceConstants t) => t.ConstructableCleanUp == ConstructableCleanUp.AllHeartStone);
			constructableCleanUpItems[constructableCleanUpAllHeartStoneIndex] = constructableCleanUpAllHeartStoneItem;
			ddm_ConstructableCleanUp.SetItems(constructableCleanUpItems);
			// Avatar availability, with All at index 0 and None at index 1.
			this.DDM_AvatarAvailability = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_AvatarAvailability = this.DDM_AvatarAvailability;
			DropDownMenuItem<InstanceConstants>[] avatarAvailabilityItems = new DropDownMenuItem<InstanceConstants>[2];
			int avatarAvailabilityAllIndex = 0;
			DropDownMenuItem<InstanceConstants> avatarAvailabilityAllItem = new DropDownMenuItem<InstanceConstants>();
			avatarAvailabilityAllItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_PlayersEachHaveAvatar", "Players each have an Avatar", true);
			avatarAvailabilityAllItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_PlayersEachHaveAvatar_Tip", "Players each have a controllable player model.", true);
			avatarAvailabilityAllItem.SelectFn = ((InstanceConstants t) => t.AvatarAvailability = AvatarAvailability.All);
			avatarAvailabilityAllItem.IsSelectedFunction = ((InstanceConstants t) => t.AvatarAvailability == AvatarAvailability.All);
			avatarAvailabilityItems[avatarAvailabilityAllIndex] = avatarAvailabilityAllItem;
			int avatarAvailabilityNoneIndex = 1;
			DropDownMenuItem<InstanceConstants> avatarAvailabilityNoneItem = new DropDownMenuItem<InstanceConstants>();
			avatarAvailabilityNoneItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_NoneHaveAvatar", "No players have an Avatar", true);
			avatarAvailabilityNoneItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_NoneHaveAvatar_Tip", "Players don't have a controllable player model.", true);
			avatarAvailabilityNoneItem.SelectFn = ((InstanceConstants t) => t.AvatarAvailability = AvatarAvailability.None);
			avatarAvailabilityNoneItem.IsSelectedFunction = ((InstanceConstants t) => t.AvatarAvailability == AvatarAvailability.None);
			avatarAvailabilityItems[avatarAvailabilityNoneIndex] = avatarAvailabilityNoneItem;
			ddm_AvatarAvailability.SetItems(avatarAvailabilityItems);
			// Team auto-assignment, with AllTogether at index 0 and IncrementallyIncreasing at
			// index 1. Both write InstanceConstants.TeamAutoAssignType.
			this.DDM_AutoAssignType = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_AutoAssignType = this.DDM_AutoAssignType;
			DropDownMenuItem<InstanceConstants>[] autoAssignTypeItems = new DropDownMenuItem<InstanceConstants>[2];
			int autoAssignTypeAllTogetherIndex = 0;
			DropDownMenuItem<InstanceConstants> autoAssignTypeAllTogetherItem = new DropDownMenuItem<InstanceConstants>();
			autoAssignTypeAllTogetherItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_AllTogether", "All Together", true);
			autoAssignTypeAllTogetherItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_AllTogether_Tip", "All players will be assigned to the first playable team by default", true);
			autoAssignTypeAllTogetherItem.SelectFn = ((InstanceConstants t) => t.TeamAutoAssignType = TeamAutoAssignType.AllTogether);
			autoAssignTypeAllTogetherItem.IsSelectedFunction = ((InstanceConstants t) => t.TeamAutoAssignType == TeamAutoAssignType.AllTogether);
			autoAssignTypeItems[autoAssignTypeAllTogetherIndex] = autoAssignTypeAllTogetherItem;
			int autoAssignTypeIncrementallyIncreasingIndex = 1;
			DropDownMenuItem<InstanceConstants> autoAssignTypeIncrementallyIncreasingItem = new DropDownMenuItem<InstanceConstants>();
			autoAssignTypeIncrementallyIncreasingItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_IncrementallyIncreasing", "Incrementally Increasing", true);
			autoAssignTypeIncrementallyIncreasingItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_IncrementallyIncreasing_Tip", "Players will be automatically assigned evenly across all playable teams", true);
			autoAssignTypeIncrementallyIncreasingItem.SelectFn = ((InstanceConstants t) => t.TeamAutoAssignType = TeamAutoAssignType.IncrementallyIncreasing);
			autoAssignTypeIncrementallyIncreasingItem.IsSelectedFunction = ((InstanceConstants t) => t.TeamAutoAssignType == TeamAutoAssignType.IncrementallyIncreasing);
			autoAssignTypeItems[autoAssignTypeIncrementallyIncreasingIndex] = autoAssignTypeIncrementallyIncreasingItem;
			ddm_AutoAssignType.SetItems(autoAssignTypeItems);
			// Avatar damage, with Full at index 0 and Off at index 1.
			this.DDM_AvatarDamage = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_AvatarDamage = this.DDM_AvatarDamage;
			DropDownMenuItem<InstanceConstants>[] avatarDamageItems = new DropDownMenuItem<InstanceConstants>[2];
			int avatarDamageFullIndex = 0;
			DropDownMenuItem<InstanceConstants> avatarDamageFullItem = new DropDownMenuItem<InstanceConstants>();
			avatarDamageFullItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_PlayerDeathEnabled", "Player death enabled", true);
			avatarDamageFullItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_PlayerDeathEnabled_Tip", "Players can be damaged and die", true);
			avatarDamageFullItem.SelectFn = ((InstanceConstants t) => t.AvatarDamage = AvatarDamage.Full);
			avatarDamageFullItem.IsSelectedFunction = ((InstanceConstants t) => t.AvatarDamage == AvatarDamage.Full);
			avatarDamageItems[avatarDamageFullIndex] = avatarDamageFullItem;
			int avatarDamageOffIndex = 1;
			DropDownMenuItem<InstanceConstants> avatarDamageOffItem = new DropDownMenuItem<InstanceConstants>();
			avatarDamageOffItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_PlayerDeathDisabled", "Player death disabled", true);
			avatarDamageOffItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_PlayerDeathDisabled_Tip", "Players can be damaged and but will not die", true);
			avatarDamageOffItem.SelectFn = ((InstanceConstants t) => t.AvatarDamage = AvatarDamage.Off);
			avatarDamageOffItem.IsSelectedFunction = ((InstanceConstants t) => t.AvatarDamage == AvatarDamage.Off);
			avatarDamageItems[avatarDamageOffIndex] = avatarDamageOffItem;
			ddm_AvatarDamage.SetItems(avatarDamageItems);
			// Heartstone placement, with On at index 0 and Off at index 1. The field written is
			// HeartstonePlacement and its enum type is HeartStonePlacement, as the code spells
			// them.
			this.DDM_HeartstonePlacement = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_HeartstonePlacement = this.DDM_HeartstonePlacement;
			DropDownMenuItem<InstanceConstants>[] heartstonePlacementItems = new DropDownMenuItem<InstanceConstants>[2];
			int heartstonePlacementOnIndex = 0;
			DropDownMenuItem<InstanceConstants> heartstonePlacementOnItem = new DropDownMenuItem<InstanceConstants>();
			heartstonePlacementOnItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_HeartstonesCanBePlaced", "Heartstones can be placed", true);
			heartstonePlacementOnItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_HeartstonesCanBePlaced_Tip", "Heartstones can be placed (only one per construction)", true);
			heartstonePlacementOnItem.SelectFn = ((InstanceConstants t) => t.HeartstonePlacement = HeartStonePlacement.On);
			heartstonePlacementOnItem.IsSelectedFunction = ((InstanceConstants t) => t.HeartstonePlacement == HeartStonePlacement.On);
			heartstonePlacementItems[heartstonePlacementOnIndex] = heartstonePlacementOnItem;
			int heartstonePlacementOffIndex = 1;
			DropDownMenuItem<InstanceConstants> heartstonePlacementOffItem = new DropDownMenuItem<InstanceConstants>();
			heartstonePlacementOffItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_HeartstonesCannotBePlaced", "Heartstones cannot be placed", true);
			heartstonePlacementOffItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_HeartstonesCannotBePlaced_Tip", "Players cannot build heart stones. This is useful if a victory condition relies on the destruction of a heart stone.", true);
			heartstonePlacementOffItem.SelectFn = ((InstanceConstants t) => t.HeartstonePlacement = HeartStonePlacement.Off);
			heartstonePlacementOffItem.IsSelectedFunction = ((InstanceConstants t) => t.HeartstonePlacement == HeartStonePlacement.Off);
			heartstonePlacementItems[heartstonePlacementOffIndex] = heartstonePlacementOffItem;
			ddm_HeartstonePlacement.SetItems(heartstonePlacementItems);
			this.DDM_BlueprintSpawningOptions = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_BlueprintSpawningOptions = this.DDM_BlueprintSpawningOptions;
			// Six spawning cases at indices 0 to 5: NoNewVehicles, Off, PrecachedOnlyDamaged,
			// PrecachedOnlyAlive, FullDamaged and FullAlive. All of them write
			// InstanceConstants.BlueprintSpawningOptions.
			DropDownMenuItem<InstanceConstants>[] blueprintSpawningOptionsItems = new DropDownMenuItem<InstanceConstants>[6];
			int blueprintSpawningOptionsNoNewVehiclesIndex = 0;
			DropDownMenuItem<InstanceConstants> blueprintSpawningOptionsNoNewVehiclesItem = new DropDownMenuItem<InstanceConstants>();
			blueprintSpawningOptionsNoNewVehiclesItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_NoNewVehicles", "No new vehicles (or spawning)", true);
			blueprintSpawningOptionsNoNewVehiclesItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_NoNewVehicles_Tip", "Spawning from menus and Blueprint Spawner components is disabled. No new vehicles, structures or fortresses can be created.", true);
			blueprintSpawningOptionsNoNewVehiclesItem.IsSelectedFunction = ((InstanceConstants t) => t.BlueprintSpawningOptions == BlueprintSpawningOptions.NoNewVehicles);
			blueprintSpawningOptionsNoNewVehiclesItem.SelectFn = ((InstanceConstants t) => t.BlueprintSpawningOptions = BlueprintSpawningOptions.NoNewVehicles);
			blueprintSpawningOptionsItems[blueprintSpawningOptionsNoNewVehiclesIndex] = blueprintSpawningOptionsNoNewVehiclesItem;
			int blueprintSpawningOptionsOffIndex = 1;
			DropDownMenuItem<InstanceConstants> blueprintSpawningOptionsOffItem = new DropDownMenuItem<InstanceConstants>();
			blueprintSpawningOptionsOffItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_NoBlueprintSpawning", "No blueprint spawning", true);
			blueprintSpawningOptionsOffItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_NoBlueprintSpawning_Tip", "Spawning from menus and Blueprint Spawner components is disabled- everything must be built in game", true);
			blueprintSpawningOptionsOffItem.IsSelectedFunction = ((InstanceConstants t) => t.BlueprintSpawningOptions == BlueprintSpawningOptions.Off);
			blueprintSpawningOptionsOffItem.SelectFn = ((InstanceConstants t) => t.BlueprintSpawningOptions = BlueprintSpawningOptions.Off);
			blueprintSpawningOptionsItems[blueprintSpawningOptionsOffIndex] = blueprintSpawningOptionsOffItem;
			int blueprintSpawningOptionsPrecachedOnlyDamagedIndex = 2;
			DropDownMenuItem<InstanceConstants> blueprintSpawningOptionsPrecachedOnlyDamagedItem = new DropDownMenuItem<InstanceConstants>();
			blueprintSpawningOptionsPrecachedOnlyDamagedItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_SpawnDead", "[Multiplayer Only] Precached only- spawn dead", true);
			blueprintSpawningOptionsPrecachedOnlyDamagedItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_SpawnDead_Tip", "Only blueprints that were send across in the lobby can be spawned in game- they will be spawned in 'dead' and need repaired", true);
			blueprintSpawningOptionsPrecachedOnlyDamagedItem.IsSelectedFunction = ((InstanceConstants t) => t.BlueprintSpawningOptions == BlueprintSpawningOptions.PrecachedOnlyDamaged);
			blueprintSpawningOptionsPrecachedOnlyDamagedItem.SelectFn = ((InstanceConstants t) => t.BlueprintSpawningOptions = BlueprintSpawningOptions.PrecachedOnlyDamaged);
			blueprintSpawningOptionsItems[blueprintSpawningOptionsPrecachedOnlyDamagedIndex] = blueprintSpawningOptionsPrecachedOnlyDamagedItem;
			int blueprintSpawningOptionsPrecachedOnlyAliveIndex = 3;
			DropDownMenuItem<InstanceConstants> blueprintSpawningOptionsPrecachedOnlyAliveItem = new DropDownMenuItem<InstanceConstants>();
			blueprintSpawningOptionsPrecachedOnlyAliveItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_SpawnAlive", "[Multiplayer Only] Precached only- spawn alive", true);
			blueprintSpawningOptionsPrecachedOnlyAliveItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_SpawnAlive_Tip", "Only blueprints that were send across in the lobby can be spawned in game- they will be spawned in alive", true);
			blueprintSpawningOptionsPrecachedOnlyAliveItem.IsSelectedFunction = ((InstanceConstants t) => t.BlueprintSpawningOptions == BlueprintSpawningOptions.PrecachedOnlyAlive);
			blueprintSpawningOptionsPrecachedOnlyAliveItem.SelectFn = ((InstanceConstants t) => t.BlueprintSpawningOptions = BlueprintSpawningOptions.PrecachedOnlyAlive);
			blueprintSpawningOptionsItems[blueprintSpawningOptionsPrecachedOnlyAliveIndex] = blueprintSpawningOptionsPrecachedOnlyAliveItem;
			int blueprintSpawningOptionsFullDamagedIndex = 4;
			DropDownMenuItem<InstanceConstants> blueprintSpawningOptionsFullDamagedItem = new DropDownMenuItem<InstanceConstants>();
			blueprintSpawningOptionsFullDamagedItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_FullBlueprintSpawningSpawnDead", "Full blueprint spawning- spawn dead.", true);
			blueprintSpawningOptionsFullDamagedItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_FullBlueprintSpawningSpawnDead_Tip", "All designs are spawnable- they spawn dead.", true);
			blueprintSpawningOptionsFullDamagedItem.IsSelectedFunction = ((InstanceConstants t) => t.BlueprintSpawningOptions == BlueprintSpawningOptions.FullDamaged);
			blueprintSpawningOptionsFullDamagedItem.SelectFn = ((InstanceConstants t) => t.BlueprintSpawningOptions = BlueprintSpawningOptions.FullDamaged);
			blueprintSpawningOptionsItems[blueprintSpawningOptionsFullDamagedIndex] = blueprintSpawningOptionsFullDamagedItem;
			int blueprintSpawningOptionsFullAliveIndex = 5;
			DropDownMenuItem<InstanceConstants> blueprintSpawningOptionsFullAliveItem = new DropDownMenuItem<InstanceConstants>();
			blueprintSpawningOptionsFullAliveItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_FullBlueprintSpawningSpawnAlive", "Full blueprint spawning- spawn alive.", true);
			blueprintSpawningOptionsFullAliveItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_FullBlueprintSpawningSpawnAlive_Tip", "All designs are spawnable- they spawn alive.", true);
			blueprintSpawningOptionsFullAliveItem.IsSelectedFunction = ((InstanceConstants t) => t.BlueprintSpawningOptions == BlueprintSpawningOptions.FullAlive);
			blueprintSpawningOptionsFullAliveItem.SelectFn = ((InstanceConstants t) => t.BlueprintSpawningOptions = BlueprintSpawningOptions.FullAlive);
			blueprintSpawningOptionsItems[blueprintSpawningOptionsFullAliveIndex] = blueprintSpawningOptionsFullAliveItem;
			ddm_BlueprintSpawningOptions.SetItems(blueprintSpawningOptionsItems);
			this.DDM_DesignerOptions = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_DesignerOptions = this.DDM_DesignerOptions;
			// Four designer option cases at indices 0 to 3: Off, Limited, MultiplayerDesigner and
			// FullDesigner. They write InstanceConstants.DesignerOptions.
			DropDownMenuItem<InstanceConstants>[] designerOptionsItems = new DropDownMenuItem<InstanceConstants>[4];
			int designerOptionsOffIndex = 0;
			DropDownMenuItem<InstanceConstants> designerOptionsOffItem = new DropDownMenuItem<InstanceConstants>();
			designerOptionsOffItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_NoDesignerOptions", "No designer options", true);
			designerOptionsOffItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_NoDesignerOptions_Tip", "No designer options are available (no enemy spawn GUI, no Caps Lock to hold, no fixed time and weather, no special items)", true);
			designerOptionsOffItem.IsSelectedFunction = ((InstanceConstants t) => t.DesignerOptions == DesignerOptions.Off);
			designerOptionsOffItem.SelectFn = ((InstanceConstants t) => t.DesignerOptions = DesignerOptions.Off);
			designerOptionsItems[designerOptionsOffIndex] = designerOptionsOffItem;
			int designerOptionsLimitedIndex = 1;
			DropDownMenuItem<InstanceConstants> designerOptionsLimitedItem = new DropDownMenuItem<InstanceConstants>();
			designerOptionsLimitedItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_HoldSteady", "Caps to hold steady only", true);
			designerOptionsLimitedItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_HoldSteady_Tip", "Only the press Caps Lock to hold the vehicle steady option is available", true);
			designerOptionsLimitedItem.IsSelectedFunction = ((InstanceConstants t) => t.DesignerOptions == DesignerOptions.Limited);
			designerOptionsLimitedItem.SelectFn = ((InstanceConstants t) => t.DesignerOptions = DesignerOptions.Limited);
			designerOptionsItems[designerOptionsLimitedIndex] = designerOptionsLimitedItem;
			int designerOptionsMultiplayerDesignerIndex = 2;
			DropDownMenuItem<InstanceConstants> designerOptionsMultiplayerDesignerItem = new DropDownMenuItem<InstanceConstants>();
			designerOptionsMultiplayerDesignerItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_MultiplayerDesignerOptions", "Multiplayer designer options", true);
			designerOptionsMultiplayerDesignerItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_MultiplayerDesignerOptions_Tip", "Some designer options are available (Caps Lock to hold, enemy spawn GUI)", true);
			designerOptionsMultiplayerDesignerItem.IsSelectedFunction = ((InstanceConstants t) => t.DesignerOptions == DesignerOptions.MultiplayerDesigner);
			designerOptionsMultiplayerDesignerItem.SelectFn = ((InstanceConstants t) => t.DesignerOptions = DesignerOptions.MultiplayerDesigner);
			designerOptionsItems[designerOptionsMultiplayerDesignerIndex] = designerOptionsMultiplayerDesignerItem;
			int designerOptionsFullDesignerIndex = 3;
			DropDownMenuItem<InstanceConstants> designerOptionsFullDesignerItem = new DropDownMenuItem<InstanceConstants>();
			designerOptionsFullDesignerItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_FullDesignOptions", "Full designer options (single player only)", true);
			designerOptionsFullDesignerItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_FullDesignOptions_Tip", "All designer options are available (enemy spawn GUI, caps lock to hold, fixed time and weather, special items)", true);
			designerOptionsFullDesignerItem.IsSelectedFunction = ((InstanceConstants t) => t.DesignerOptions == DesignerOptions.FullDesigner);
			designerOptionsFullDesignerItem.SelectFn = ((InstanceConstants t) => t.DesignerOptions = DesignerOptions.FullDesigner);
			designerOptionsItems[designerOptionsFullDesignerIndex] = designerOptionsFullDesignerItem;
			ddm_DesignerOptions.SetItems(designerOptionsItems);
			this.DDM_SaveAndLoad = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_SaveAndLoad = this.DDM_SaveAndLoad;
			// Saving options, with None at index 0 and NotInCombat at index 1.
			DropDownMenuItem<InstanceConstants>[] saveAndLoadItems = new DropDownMenuItem<InstanceConstants>[2];
			int saveAndLoadNoneIndex = 0;
			DropDownMenuItem<InstanceConstants> saveAndLoadNoneItem = new DropDownMenuItem<InstanceConstants>();
			saveAndLoadNoneItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_LoadingDisabledInMp", "Saving and loading disabled in MP", true);
			saveAndLoadNoneItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_LoadingDisabledInMp_Tip", "You cannot save and load these instances in multiplayer", true);
			saveAndLoadNoneItem.SelectFn = ((InstanceConstants t) => t.SavingOptions = SavingOptions.None);
			saveAndLoadNoneItem.IsSelectedFunction = ((InstanceConstants t) => t.SavingOptions == SavingOptions.None);
			saveAndLoadItems[saveAndLoadNoneIndex] = saveAndLoadNoneItem;
			int saveAndLoadNotInCombatIndex = 1;
			DropDownMenuItem<InstanceConstants> saveAndLoadNotInCombatItem = new DropDownMenuItem<InstanceConstants>();
			saveAndLoadNotInCombatItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_LoadingEnabledInMp", "Saving and loading enabled in MP", true);
			saveAndLoadNotInCombatItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_LoadingEnabledInMp_Tip", "You can save and load instances in multiplayer", true);
			saveAndLoadNotInCombatItem.SelectFn = ((InstanceConstants t) => t.SavingOptions = SavingOptions.NotInCombat);
			saveAndLoadNotInCombatItem.IsSelectedFunction = ((InstanceConstants t) => t.SavingOptions == SavingOptions.NotInCombat);
			saveAndLoadItems[saveAndLoadNotInCombatIndex] = saveAndLoadNotInCombatItem;
			ddm_SaveAndLoad.SetItems(saveAndLoadItems);
			// The only menu typed on InstanceHeader, because it writes Header.Status (Visible at
			// index 0, Hidden at index 1). For that reason Gui_CommonHeader hands it the header
			// itself rather than CommonSettings.
			this.DDM_Status = new DropDownMenu<InstanceHeader>();
			DropDownMenu<InstanceHeader> ddm_Status = this.DDM_Status;
			DropDownMenuItem<InstanceHeader>[] statusItems = new DropDownMenuItem<InstanceHeader>[2];
			int statusVisibleIndex = 0;
			DropDownMenuItem<InstanceHeader> statusVisibleItem = new DropDownMenuItem<InstanceHeader>();
			statusVisibleItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_Visible", "Visible", true);
			statusVisibleItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_Visible_Tip", "This instance is visible and selectable", true);
			statusVisibleItem.SelectFn = ((InstanceHeader t) => t.Status = InstanceStatus.Visible);
			statusVisibleItem.IsSelectedFunction = ((InstanceHeader t) => t.Status == InstanceStatus.Visible);
			statusItems[statusVisibleIndex] = statusVisibleItem;
			int statusHiddenIndex = 1;
			DropDownMenuItem<InstanceHeader> statusHiddenItem = new DropDownMenuItem<InstanceHeader>();
			statusHiddenItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_Hidden", "Hidden", true);
			statusHiddenItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_Hidden_Tip", "This instance is hidden and can only be launched from here (inside the map editor)", true);
			statusHiddenItem.SelectFn = ((InstanceHeader t) => t.Status = InstanceStatus.Hidden);
			statusHiddenItem.IsSelectedFunction = ((InstanceHeader t) => t.Status == InstanceStatus.Hidden);
			statusItems[statusHiddenIndex] = statusHiddenItem;
			ddm_Status.SetItems(statusItems);
			// Map access, with Enabled at index 0 and Disabled at index 1.
			this.DDM_AccessToMap = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_AccessToMap = this.DDM_AccessToMap;
			DropDownMenuItem<InstanceConstants>[] accessToMapItems = new DropDownMenuItem<InstanceConstants>[2];
			int accessToMapEnabledIndex = 0;
			DropDownMenuItem<InstanceConstants> accessToMapEnabledItem = new DropDownMenuItem<InstanceConstants>();
			accessToMapEnabledItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_MapAccessEnabled", "Map access enabled", true);
			accessToMapEnabledItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_MapAccessEnabled_Tip", "The map works as usual", true);
			accessToMapEnabledItem.SelectFn = ((InstanceConstants t) => t.AccessToMap = AccessToMap.Enabled);
			accessToMapEnabledItem.IsSelectedFunction = ((InstanceConstants t) => t.AccessToMap == AccessToMap.Enabled);
			accessToMapItems[accessToMapEnabledIndex] = accessToMapEnabledItem;
			int accessToMapDisabledIndex = 1;
			DropDownMenuItem<InstanceConstants> accessToMapDisabledItem = new DropDownMenuItem<InstanceConstants>();
			accessToMapDisabledItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_MapAccessDisabled", "Map access disabled", true);
			accessToMapDisabledItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_MapAccessDisabled_Tip", "Access to the map is disabled.", true);
			accessToMapDisabledItem.SelectFn = ((InstanceConstants t) => t.AccessToMap = AccessToMap.Disabled);
			accessToMapDisabledItem.IsSelectedFunction = ((InstanceConstants t) => t.AccessToMap == AccessToMap.Disabled);
			accessToMapItems[accessToMapDisabledIndex] = accessToMapDisabledItem;
			ddm_AccessToMap.SetItems(accessToMapItems);
			// Third-person view access, with Enabled at index 0 and Disabled at index 1. This is
			// the last menu the constructor builds.
			this.DDM_AccessToThirdPersonView = new DropDownMenu<InstanceConstants>();
			DropDownMenu<InstanceConstants> ddm_AccessToThirdPersonView = this.DDM_AccessToThirdPersonView;
			DropDownMenuItem<InstanceConstants>[] accessToThirdPersonViewItems = new DropDownMenuItem<InstanceConstants>[2];
			int accessToThirdPersonViewEnabledIndex = 0;
			DropDownMenuItem<InstanceConstants> accessToThirdPersonViewEnabledItem = new DropDownMenuItem<InstanceConstants>();
			accessToThirdPersonViewEnabledItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_ThirdPersonViewsEnabled", "Third person views enabled", true);
			accessToThirdPersonViewEnabledItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_ThirdPersonViewsEnabled_Tip", "The third person views work as usual", true);
			accessToThirdPersonViewEnabledItem.SelectFn = ((InstanceConstants t) => t.AccessToThirdPersonView = AccessToThirdPersonView.Enabled);
			accessToThirdPersonViewEnabledItem.IsSelectedFunction = ((InstanceConstants t) => t.AccessToThirdPersonView == AccessToThirdPersonView.Enabled);
			accessToThirdPersonViewItems[accessToThirdPersonViewEnabledIndex] = accessToThirdPersonViewEnabledItem;
			int accessToThirdPersonViewDisabledIndex = 1;
			DropDownMenuItem<InstanceConstants> accessToThirdPersonViewDisabledItem = new DropDownMenuItem<InstanceConstants>();
			accessToThirdPersonViewDisabledItem.Name = MapInstanceEditor_Selection._locFile.Get("DropDown_ThirdPersonViewsDisabled", "Third person views disabled", true);
			accessToThirdPersonViewDisabledItem.ToolTip = MapInstanceEditor_Selection._locFile.Get("DropDown_ThirdPersonViewsDisabled_Tip", "The third person views are disabled", true);
			accessToThirdPersonViewDisabledItem.SelectFn = ((InstanceConstants t) => t.AccessToThirdPersonView = AccessToThirdPersonView.Disabled);
			accessToThirdPersonViewDisabledItem.IsSelectedFunction = ((InstanceConstants t) => t.AccessToThirdPersonView == AccessToThirdPersonView.Disabled);
			accessToThirdPersonViewItems[accessToThirdPersonViewDisabledIndex] = accessToThirdPersonViewDisabledItem;
			ddm_AccessToThirdPersonView.SetItems(accessToThirdPersonViewItems);
		}

		/// <summary>
		/// Draws the whole panel on each IMGUI call, in this order: the selection list, the edit
		/// panel, the error panel, the configuration button, then the Move Up and Move Down
		/// buttons. The edit and error panels return early when nothing is selected, while the
		/// selection list is drawn on every call.
		/// </summary>
		public override void GUIEntry()
		{
			this.Gui_InstanceSelection();
			this.Gui_InstanceEdit();
			this.Gui_InstanceErrors();
			// Each section sits in its own rectangle from SO, passed through S.Unscale before use.
			// Every BeginArea must be matched by an EndArea, or the IMGUI layout groups are left
			// unbalanced.
			GUILayout.BeginArea(S.Unscale(this.SO.R_GameConfigurationPanel));
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Selection._locFile.Get("Button_EditConfigurationOptions", "Edit configuration options", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_EditConfigurationOptions_Tip", "Edit physics and gameplay parameters. These get their default value from the planet but can be overridden on a per player basis as well- if you let them!", true), 200f)))
			{
				// Opens the game configuration editor on the selected instance's
				// GameConfiguration, stacked over the current GUI and tagged with
				// ChangeStage.Instance.
				new GameConfigEditUiFtd(InstanceSpecification.i.GameConfiguration, ChangeStage.Instance).ActivateGui(GuiActivateType.Stack);
			}
			GUILayout.EndArea();
			// Move Up passes -1 and Move Down passes +1. Each moves the selected instance one
			// place within the list for its own type.
			if (GUI.Button(S.Unscale(this.SO.R_up), MapInstanceEditor_Selection._locFile.Get("Button_MoveUp", "Move Up", true), this.SO.STYLE_StandardButton))
			{
				this.ChangeOrder(-1);
			}
			if (GUI.Button(S.Unscale(this.SO.R_down), MapInstanceEditor_Selection._locFile.Get("Button_MoveDown", "Move Down", true), this.SO.STYLE_StandardButton))
			{
				this.ChangeOrder(1);
			}
		}

		/// <summary>
		/// Moves the selected instance one step inside the list that matches its header type. Each
		/// branch finds the position by comparing header Ids, then removes the entry and inserts
		/// InstanceSpecification.i one place earlier or later. A move past either end does nothing:
		/// -1 needs an index above 0, and +1 needs an item after it. Example: in a list of 3 with
		/// the instance at index 0, -1 does nothing and +1 removes it and inserts it at index 1.
		/// </summary>
		private void ChangeOrder(int change)
		{
			if (InstanceSpecification.i.Header.Type == InstanceType.Mission)
			{
				// The lookup matches on Header.Id rather than object reference. The object
				// inserted back is InstanceSpecification.i itself.
				int missionIndex = Planet.i.Missions.Instances.FindIndex((InstanceSpecification t) => t.Header.Id == InstanceSpecification.i.Header.Id);
				int count = Planet.i.Missions.Instances.Count;
				// The item is removed and then re-inserted, so after RemoveAt the target index
				// missionIndex+1 falls within the shortened list. Example: count 4 and index 1 give
				// removal, then insertion at 2, which swaps it with the old index 2.
				if (change == 1 && count > missionIndex + 1)
				{
					Planet.i.Missions.Instances.RemoveAt(missionIndex);
					Planet.i.Missions.Instances.Insert(missionIndex + 1, InstanceSpecification.i);
				}
				else if (change == -1 && missionIndex > 0)
				{
					// Moving up mirrors the case above. With the instance at index 2, it is
					// removed and then inserted at index 1, so it swaps places with its earlier
					// neighbour.
					Planet.i.Missions.Instances.RemoveAt(missionIndex);
					Planet.i.Missions.Instances.Insert(missionIndex - 1, InstanceSpecification.i);
				}
			}
			// Campaigns, designers and multiplayer maps repeat the mission logic on their own
			// lists. These are separate if statements, but a header has a single Type, so at most
			// one branch runs.
			if (InstanceSpecification.i.Header.Type == InstanceType.Campaign)
			{
				int campaignIndex = Planet.i.Campaigns.Instances.FindIndex((InstanceSpecification t) => t.Header.Id == InstanceSpecification.i.Header.Id);
				int campaignCount = Planet.i.Campaigns.Instances.Count;
				if (change == 1 && campaignCount > campaignIndex + 1)
				{
					Planet.i.Campaigns.Instances.RemoveAt(campaignIndex);
					Planet.i.Campaigns.Instances.Insert(campaignIndex + 1, InstanceSpecification.i);
				}
				else if (change == -1 && campaignIndex > 0)
				{
					Planet.i.Campaigns.Instances.RemoveAt(campaignIndex);
					Planet.i.Campaigns.Instances.Insert(campaignIndex - 1, InstanceSpecification.i);
				}
			}
			if (InstanceSpecification.i.Header.Type == InstanceType.Designer)
			{
				int designerIndex = Planet.i.Designers.Instances.FindIndex((InstanceSpecification t) => t.Header.Id == InstanceSpecification.i.Header.Id);
				int designerCount = Planet.i.Designers.Instances.Count;
				if (change == 1 && designerCount > designerIndex + 1)
				{
					Planet.i.Designers.Instances.RemoveAt(designerIndex);
					Planet.i.Designers.Instances.Insert(designerIndex + 1, InstanceSpecification.i);
				}
				else if (change == -1 && designerIndex > 0)
				{
					Planet.i.Designers.Instances.RemoveAt(designerIndex);
					Planet.i.Designers.Instances.Insert(designerIndex - 1, InstanceSpecification.i);
				}
			}
			if (InstanceSpecification.i.Header.Type == InstanceType.Multiplayer)
			{
				// The same Id lookup runs on Planet.i.MultiplayerMaps, the last list checked.
				int multiplayerMapIndex = Planet.i.MultiplayerMaps.Instances.FindIndex((InstanceSpecification t) => t.Header.Id == InstanceSpecification.i.Header.Id);
				int multiplayerMapCount = Planet.i.MultiplayerMaps.Instances.Count;
				if (change == 1 && multiplayerMapCount > multiplayerMapIndex + 1)
				{
					Planet.i.MultiplayerMaps.Instances.RemoveAt(multiplayerMapIndex);
					Planet.i.MultiplayerMaps.Instances.Insert(multiplayerMapIndex + 1, InstanceSpecification.i);
					// Returning here ends the method exactly as falling through would, because no
					// further branch follows.
					return;
				}
				if (change == -1 && multiplayerMapIndex > 0)
				{
					Planet.i.MultiplayerMaps.Instances.RemoveAt(multiplayerMapIndex);
					Planet.i.MultiplayerMaps.Instances.Insert(multiplayerMapIndex - 1, InstanceSpecification.i);
				}
			}
		}

		/// <summary>
		/// Empty. Leaving the panel keeps the current selection, the menus and the scroll offsets
		/// as they are.
		/// </summary>
		public override void NotInUse()
		{
		}

		/// <summary>
		/// Empty. The panel does its work only inside GUI calls.
		/// </summary>
		public override void RegularUpdateEntry()
		{
		}

		/// <summary>
		/// Replaces the faction menu built in the constructor with a new one from
		/// CommonDropDownMenus each time this runs. The mission panel then lists the rebuilt menu
		/// instead of the one made at construction.
		/// </summary>
		public override void OnGuiActive()
		{
			this.DDM_FactionSelect = CommonDropDownMenus.FactionDropDown(false);
		}

		/// <summary>
		/// Lists all four instance groups in one scroll view, in the order Designer, Campaign,
		/// Missions, Multiplayer Maps. The creation and duplication buttons are appended inside the
		/// same scroll view. Designer, campaign and multiplayer rows show the instance name;
		/// mission rows show the faction, mission number and name.
		/// </summary>
		private void Gui_InstanceSelection()
		{
			GUILayout.BeginArea(S.Unscale(this.SO.R_InstanceSelectPanel), MapInstanceEditor_Selection._locFile.Get("Area_InstanceSelection", "Instance Selection", true), this.SO.STYLE_Panel);
			// The scroll offset is written back to _instanceSelectScroll so it survives between
			// calls. If the returned value were not stored, the list would start at the top on
			// every call.
			this._instanceSelectScroll = GUILayout.BeginScrollView(this._instanceSelectScroll, this.SO.STYLE_ScrollView, new GUILayoutOption[0]);
			GUILayout.Label(MapInstanceEditor_Selection._locFile.Get("Label_Designer", "Designer", true), this.SO.STYLE_HeadingBeforeInputBox, new GUILayoutOption[0]);
			this.Gui_ListInstances(Planet.i.Designers.Instances, (InstanceHeader t) => t.Name.ToString());
			GUILayout.Label(MapInstanceEditor_Selection._locFile.Get("Label_Campaign", "Campaign", true), this.SO.STYLE_HeadingBeforeInputBox, new GUILayoutOption[0]);
			this.Gui_ListInstances(Planet.i.Campaigns.Instances, (InstanceHeader t) => t.Name.ToString());
			GUILayout.Label(MapInstanceEditor_Selection._locFile.Get("Label_Missions", "Missions", true), this.SO.STYLE_HeadingBeforeInputBox, new GUILayoutOption[0]);
			// A mission row label joins the faction name from FactionSpecifications, the mission
			// number and the instance name using the localised pattern whose fallback is "{0}:
			// {1}: {2}". For faction "Red", number 3 and name "Siege", the fallback gives "Red: 3:
			// Siege".
			this.Gui_ListInstances(Planet.i.Missions.Instances, (InstanceHeader t) => MapInstanceEditor_Selection._locFile.Format("String_FactionName", "{0}: {1}: {2}", new object[]
			{
				FactionSpecifications.i.GetName(t.MissionHeader.FactionId),
				t.MissionHeader.MissionIndex,
				t.Name
			}));
			GUILayout.Label(MapInstanceEditor_Selection._locFile.Get("Label_MultiplayerMaps", "Multiplayer Maps", true), this.SO.STYLE_HeadingBeforeInputBox, new GUILayoutOption[0]);
			this.Gui_ListInstances(Planet.i.MultiplayerMaps.Instances, (InstanceHeader t) => t.Name.ToString());
			// The creation buttons are called between the last list and EndScrollView, so they
			// scroll with the list.
			this.Gui_InstanceCreationOptions();
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Draws one selectable row per instance, with the header summary as its tooltip. fnName
		/// turns a header into the row text, which lets each group label itself differently.
		/// Clicking an unselected row makes it the selection. Clicking the selected row calls
		/// DeselectInstance, which stores board ownership but leaves that instance selected.
		/// </summary>
		private void Gui_ListInstances(List<InstanceSpecification> list, Func<InstanceHeader, string> fnName)
		{
			for (int i = 0; i < list.Count; i++)
			{
				InstanceSpecification instanceSpecification = list[i];
				// This is a reference comparison, so two instances with equal contents still count
				// as separate rows.
				bool isSelected = instanceSpecification == InstanceSpecification.i;
				if (MapEditorGuiCommon.ObjectForSelection(fnName(instanceSpecification.Header), new ToolTip(instanceSpecification.Header.Summary.ToString(), 200f), isSelected, false, false))
				{
					if (!(InstanceSpecification.i == instanceSpecification))
					{
						this.SelectNewInstance(instanceSpecification);
					}
					else
					{
						this.DeselectInstance();
					}
				}
			}
		}

		/// <summary>
		/// Each Add button builds an empty specification, sets its English name and summary, sets
		/// its type and lets GenerateBlankInstance fill it from the current planet. It then selects
		/// the object that the planet list's AddInstance returns. Duplicate buttons are offered
		/// only for the type of the current selection. The method is public, so it can be called
		/// from outside this class.
		/// </summary>
		public void Gui_InstanceCreationOptions()
		{
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Selection._locFile.Get("Button_DesignerInstance", "Add another Designer Instance", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_DesignerInstance_Tip", "Designer instances allow you to set up the designer / sandbox how you like. They are usable only in single player designer mode. You can have as many as you want for a Planet.", true), 200f)))
			{
				InstanceSpecification newDesigner = new InstanceSpecification();
				newDesigner.Header.Name.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Get("Header_NewDesignerInstance", "New Designer Instance", true);
				newDesigner.Header.Summary.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Get("Header_NewDesignerInstance_Tip", "Summary goes here", true);
				// The type must match the list the instance is added to. ChangeOrder chooses which
				// list to search, and Gui_InstanceEdit chooses which settings panel to draw, from
				// Header.Type.
				newDesigner.Header.Type = InstanceType.Designer;
				newDesigner.GenerateBlankInstance(Planet.i);
				// The selection becomes the value AddInstance returns, not newDesigner directly.
				this.SelectNewInstance(Planet.i.Designers.AddInstance(newDesigner));
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Selection._locFile.Get("Button_CampaignInstance", "Add another Campaign Instance", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_CampaignInstance_Tip", "Campaign instances are playable in the Campaign mode. You can have as many as you want for a Planet.", true), 200f)))
			{
				InstanceSpecification newCampaign = new InstanceSpecification();
				newCampaign.Header.Name.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Get("Header_NewCampaignInstance", "New Campaign Instance", true);
				newCampaign.Header.Summary.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Get("Header_NewCampaignInstance_Tip", "Summary goes here", true);
				newCampaign.Header.Type = InstanceType.Campaign;
				newCampaign.GenerateBlankInstance(Planet.i);
				// The campaign, mission and multiplayer Add buttons repeat the designer steps with
				// their own type, default names and planet list.
				this.SelectNewInstance(Planet.i.Campaigns.AddInstance(newCampaign));
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Selection._locFile.Get("Button_MissionInstance", "Add another Mission Instance", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_MissionInstance_Tip", "Story missions can be placed into story arcs for each faction. They are for the Story mission mode of the game. You can have as many as you want for a Planet.", true), 200f)))
			{
				InstanceSpecification newMission = new InstanceSpecification();
				newMission.Header.Name.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Get("Header_NewMissionInstance", "New Mission Instance", true);
				newMission.Header.Summary.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Get("Header_NewMissionInstance_Tip", "Summary goes here", true);
				newMission.Header.Type = InstanceType.Mission;
				newMission.GenerateBlankInstance(Planet.i);
				this.SelectNewInstance(Planet.i.Missions.AddInstance(newMission));
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Selection._locFile.Get("Button_MultiplayerInstance", "Add another Multiplayer Instance", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_MultiplayerInstance_Tip", "Multiplayer missions are for the game's multiplayer. You can have as many as you want for a Planet.", true), 200f)))
			{
				InstanceSpecification newMultiplayerMap = new InstanceSpecification();
				newMultiplayerMap.Header.Name.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Get("Header_NewMultiplayerInstance", "New Multiplayer Instance", true);
				newMultiplayerMap.Header.Summary.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Get("Header_NewMultiplayerInstance_Tip", "Summary goes here", true);
				newMultiplayerMap.Header.Type = InstanceType.Multiplayer;
				newMultiplayerMap.GenerateBlankInstance(Planet.i);
				this.SelectNewInstance(Planet.i.MultiplayerMaps.AddInstance(newMultiplayerMap));
			}
			// Duplicate buttons need a current selection, and each one is tied to the selection's
			// own type, so at most one appears per call.
			if (InstanceSpecification.i != null)
			{
				if (InstanceSpecification.i.Header.Type == InstanceType.Designer)
				{
					if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Selection._locFile.Get("DropDown_DuplicateDesignerInstance", "Duplicate the selected Designer Instance", true), new ToolTip(MapInstanceEditor_Selection._locFile.Format("DropDown_DuplicateDesignerInstance_Tip", "Duplicate {0}", new object[]
					{
						InstanceSpecification.i.Header.Name
					}), 200f)))
					{
						// The order here matters. The deep copy is added and selected first, so
						// the rename on the next line changes the copy and leaves the original
						// untouched. With the fallback pattern, duplicating "Arena" leaves "Arena"
						// in place and selects a new entry named "Copy of Arena".
						this.SelectNewInstance(Planet.i.Designers.AddInstance(InstanceSpecification.i.DeepCopy()));
						InstanceSpecification.i.Header.Name.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Format("DropDown_DuplicateDesignerInstance_Desc", "Copy of {0}", new object[]
						{
							InstanceSpecification.i.Header.Name
						});
					}
				}
				// The campaign check begins a separate if/else-if chain. After a designer
				// duplicate the selection is still a designer, so none of these branches matches
				// in the same call.
				if (InstanceSpecification.i.Header.Type == InstanceType.Campaign)
				{
					if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Selection._locFile.Get("Button_DuplicateCampaignInstance", "Duplicate the selected Campaign Instance", true), new ToolTip(MapInstanceEditor_Selection._locFile.Format("Button_DuplicateCampaignInstance_Tip", "Duplicate {0}", new object[]
					{
						InstanceSpecification.i.Header.Name
					}), 200f)))
					{
						this.SelectNewInstance(Planet.i.Campaigns.AddInstance(InstanceSpecification.i.DeepCopy()));
						InstanceSpecification.i.Header.Name.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Format("Button_DuplicateCampaignInstance_Desc", "Copy of {0}", new object[]
						{
							InstanceSpecification.i.Header.Name
						});
						// Leaves the method once a copy has been made. The copy is now the
						// selection, and no later branch applies to it.
						return;
					}
				}
				else if (InstanceSpecification.i.Header.Type == InstanceType.Mission)
				{
					if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Selection._locFile.Get("Button_DuplicateMissionInstance", "Duplicate the selected Mission Instance", true), new ToolTip(MapInstanceEditor_Selection._locFile.Format("Button_DuplicateMissionInstance_Tip", "Duplicate {0}", new object[]
					{
						InstanceSpecification.i.Header.Name
					}), 200f)))
					{
						this.SelectNewInstance(Planet.i.Missions.AddInstance(InstanceSpecification.i.DeepCopy()));
						InstanceSpecification.i.Header.Name.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Format("Button_DuplicateMissionInstance_Desc", "Copy of {0}", new object[]
						{
							InstanceSpecification.i.Header.Name
						});
						return;
					}
				}
				else if (InstanceSpecification.i.Header.Type == InstanceType.Multiplayer && MapEditorGuiCommon.NewButton(MapInstanceEditor_Selection._locFile.Get("Button_DuplicateMultiplayerInstance", "Duplicate the selected Multiplayer Instance", true), new ToolTip(MapInstanceEditor_Selection._locFile.Format("Button_DuplicateMultiplayerInstance_Tip", "Duplicate {0}", new object[]
				{
					InstanceSpecification.i.Header.Name
				}), 200f)))
				{
					// A multiplayer duplicate works like the others: the copy is added, selected
					// and then renamed through InstanceSpecification.i, which at this point is the
					// copy.
					this.SelectNewInstance(Planet.i.MultiplayerMaps.AddInstance(InstanceSpecification.i.DeepCopy()));
					InstanceSpecification.i.Header.Name.ScrapableEnglish = MapInstanceEditor_Selection._locFile.Format("Button_DuplicateMultiplayerInstance_Desc", "Copy of {0}", new object[]
					{
						InstanceSpecification.i.Header.Name
					});
				}
			}
		}

		/// <summary>
		/// Edits the selected instance. The name, summary, id display, extra description paragraphs
		/// and delete button share one scrolling area. After that come the common settings panel
		/// and at most one type-specific panel, chosen by Header.Type. Nothing is drawn when no
		/// instance is selected.
		/// </summary>
		private void Gui_InstanceEdit()
		{
			if (InstanceSpecification.i == null)
			{
				return;
			}
			GUILayout.BeginArea(S.Unscale(this.SO.R_InstanceEditPanel), MapInstanceEditor_Selection._locFile.Get("Area_InstanceEditor", "Instance Editor", true), this.SO.STYLE_Panel);
			this._mainEditScrollView = GUILayout.BeginScrollView(this._mainEditScrollView, this.SO.STYLE_ScrollView, new GUILayoutOption[0]);
			// IMGUI text fields return the edited string, so assigning the result back on every
			// call is what stores the keystrokes. The field edited is the English text,
			// ScrapableEnglish.
			InstanceSpecification.i.Header.Name.ScrapableEnglish = GUILayout.TextField(InstanceSpecification.i.Header.Name.ScrapableEnglish, this._ss.STYLE_NameBox, new GUILayoutOption[0]);
			InstanceSpecification.i.Header.Summary.ScrapableEnglish = GUILayout.TextArea(InstanceSpecification.i.Header.Summary.ScrapableEnglish, this._ss.STYLE_DescriptionBox, new GUILayoutOption[0]);
			// Displays the instance id read-only, with a tooltip saying that each id should be
			// unique.
			MapEditorGuiCommon.DisplayObjectId(MapInstanceEditor_Selection._locFile.Get("Display_InstanceId", "Instance ID:", true), InstanceSpecification.i.Header.Id.Id, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Display_InstanceId_Tip", "Each instance should have a unique ID associated with it.", true), 200f));
			foreach (HeaderAndParagraph headerAndParagraph in InstanceSpecification.i.Header.DescriptionParagraphs)
			{
				// Each paragraph's header and body boxes are capped at 80% of the edit panel's
				// unscaled width. For example, a 500-unit panel gives 400-unit boxes.
				headerAndParagraph.Header.ScrapableEnglish = GUILayout.TextArea(headerAndParagraph.Header.ScrapableEnglish, this._ss.STYLE_NameBox, new GUILayoutOption[]
				{
					GUILayout.MaxWidth(S.Unscale(this.SO.R_InstanceEditPanel).width * 0.8f)
				});
				headerAndParagraph.Paragraph.ScrapableEnglish = GUILayout.TextArea(headerAndParagraph.Paragraph.ScrapableEnglish, this._ss.STYLE_DescriptionBox, new GUILayoutOption[]
				{
					GUILayout.MaxWidth(S.Unscale(this.SO.R_InstanceEditPanel).width * 0.8f)
				});
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Selection._locFile.Get("Button_ExtraDescriptionParagraph", "Add an extra description paragraph and header", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_ExtraDescriptionParagraph_Tip", "Descriptions are displayed in Story mission selection, campaign launches and multiplayer map selection", true), 200f)))
			{
				// Appends an empty header and paragraph pair. The loop above draws it from the
				// next GUI call onwards.
				InstanceSpecification.i.Header.DescriptionParagraphs.Add(new HeaderAndParagraph());
			}
			this.Gui_EditButtons();
			GUILayout.EndScrollView();
			GUILayout.EndArea();
			// These panels are drawn after EndArea because the common panel and each type-specific
			// panel open their own area in their own rectangle.
			this.Gui_CommonHeader();
			// Only one type-specific panel is drawn, which is why each earlier branch returns. A
			// header with none of the four types gets only the common panel.
			if (InstanceSpecification.i.Header.Type == InstanceType.Mission)
			{
				this.Gui_MissionHeader();
				return;
			}
			if (InstanceSpecification.i.Header.Type == InstanceType.Campaign)
			{
				this.Gui_CampaignHeader();
				return;
			}
			if (InstanceSpecification.i.Header.Type == InstanceType.Designer)
			{
				this.Gui_DesignerHeader();
				return;
			}
			if (InstanceSpecification.i.Header.Type == InstanceType.Multiplayer)
			{
				this.Gui_MultiplayerHeader();
			}
		}

		/// <summary>
		/// Runs InstanceSpecificationChecker.Check on the selected instance on every call and shows
		/// the messages and suggested fixes it returns. Nothing is cached, so the list reflects
		/// edits made in the same frame.
		/// </summary>
		private void Gui_InstanceErrors()
		{
			if (InstanceSpecification.i == null)
			{
				return;
			}
			GUILayout.BeginArea(S.Unscale(this.SO.R_InstanceErrorPanel), MapInstanceEditor_Selection._locFile.Get("Area_ErrorChecking", "Error Checking", true), this.SO.STYLE_Panel);
			this._errorScroll = GUILayout.BeginScrollView(this._errorScroll, this.SO.STYLE_ScrollView, new GUILayoutOption[0]);
			ErrorReturnHolder errors = InstanceSpecificationChecker.Check(InstanceSpecification.i);
			MapEditorGuiCommon.DisplayErrorMessagesAndFixes(errors);
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// The multiplayer panel edits the resource point allowance, which may be infinite. Steps
		/// are 10000, and the parse fallback passed to ReturnIfSuccess is 1000000. The clamp leaves
		/// +∞ alone and keeps other values within 0 to 1000000000. The setter keeps +∞ and
		/// truncates finite values, so 12345.7 is stored as 12345.
		/// </summary>
		private void Gui_MultiplayerHeader()
		{
			GUILayout.BeginArea(S.Unscale(this.SO.R_SpecificHeaderPanel), MapInstanceEditor_Selection._locFile.Get("Area_MultiplayerSettings", "Multiplayer Settings", true), this.SO.STYLE_Panel);
			this._specificScroll = GUILayout.BeginScrollView(this._specificScroll, this.SO.STYLE_ScrollView, new GUILayoutOption[0]);
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_ResourcePointAllowance", "Resource point allowance", true), (float)InstanceSpecification.i.Header.CommonSettings.ResourcePointAllowance, 0, (float t) => t - 10000f, (float t) => t + 10000f, (StringToNumConversion s) => s.ReturnIfSuccess(1000000f), delegate(float t)
			{
				// In float arithmetic ∞ − 10000 and ∞ + 10000 are both ∞, so once the value is
				// infinite the step buttons cannot bring it back to a finite number.
				if (t != float.PositiveInfinity)
				{
					return Mathf.Clamp(t, 0f, 1000000000f);
				}
				return float.PositiveInfinity;
			}, delegate(float t)
			{
				// PositiveInfinity is the only value passed through untruncated. Every finite
				// value goes through the int cast before it is stored.
				InstanceSpecification.i.Header.CommonSettings.ResourcePointAllowance = (t == float.PositiveInfinity) ? t : (int)t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_ResourcePointAllowance_Tip", "The resource point allowance. Resource points are used to buy resource and vehicles before the match starts. Resource can be brought over from one mission to the next.", true), 200f), false);
			// Sets the allowance to +∞ directly. The clamp and setter above both pass that value
			// through unchanged.
			if (MapEditorGuiCommon.StandardButton(MapInstanceEditor_Selection._locFile.Get("Button_SetAllowanceInfinite", "Set Allowance Infinite", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_SetAllowanceInfinite_Tip", "Allow infinite resources for this map", true), 200f)))
			{
				InstanceSpecification.i.Header.CommonSettings.ResourcePointAllowance = float.PositiveInfinity;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// The mission panel edits the owning faction, the mission number and the resource
		/// allowance, and offers a button that previews the mission launcher for this instance.
		/// </summary>
		private void Gui_MissionHeader()
		{
			GUILayout.BeginArea(S.Unscale(this.SO.R_SpecificHeaderPanel), MapInstanceEditor_Selection._locFile.Get("Area_MissionSettings", "Mission Settings", true), this.SO.STYLE_Panel);
			this._specificScroll = GUILayout.BeginScrollView(this._specificScroll, this.SO.STYLE_ScrollView, new GUILayoutOption[0]);
			// The faction menu is a value menu. The predicate marks the faction whose ObjectId
			// equals MissionHeader.FactionId, and the setter stores the one clicked.
			this.DDM_FactionSelect.List((ObjectId t) => InstanceSpecification.i.Header.MissionHeader.FactionId == t, delegate(ObjectId t)
			{
				InstanceSpecification.i.Header.MissionHeader.FactionId = t;
			}, new GUILayoutOption[0]);
			// The mission number moves in steps of 1 and is held between 1 and 100 before
			// truncation to int. Whenever the clamp runs, 0 or a negative entry becomes 1 and 150
			// becomes 100.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_MissionNumber", "Mission number", true), (float)InstanceSpecification.i.Header.MissionHeader.MissionIndex, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 1f, 100f), delegate(float t)
			{
				InstanceSpecification.i.Header.MissionHeader.MissionIndex = (int)t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_MissionNumber_Tip", "The mission number. Missions must be won in order to progress to the next.", true), 200f), false);
			// Unlike the multiplayer and campaign panels, this clamp has no infinity case:
			// Mathf.Clamp turns +∞ into 1000000000, and the setter truncates every value to int.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_ResourcePointAllowance2", "Resource point allowance", true), (float)InstanceSpecification.i.Header.CommonSettings.ResourcePointAllowance, 0, (float t) => t - 10000f, (float t) => t + 10000f, (StringToNumConversion s) => s.ReturnIfSuccess(1000000f), (float t) => Mathf.Clamp(t, 0f, 1000000000f), delegate(float t)
			{
				InstanceSpecification.i.Header.CommonSettings.ResourcePointAllowance = (int)t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_ResourcePointAllowance2_Tip", "The resource point allowance. Resource points are used to buy resource and vehicles before the match starts. Resource can be brought over from one mission to the next.", true), 200f), false);
			if (MapEditorGuiCommon.StandardButton(MapInstanceEditor_Selection._locFile.Get("Button_MissionSelectGui", "Launch the mission select Gui", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_MissionSelectGui_Tip", "No obligation to launch the mission, but you can at least check what it looks like in the launcher! Your changes to the planet (if you have any) will not be saved so come back and save the planet later if you want to- or save it before launching. ", true), 200f)))
			{
				// Board ownership is pushed into the instance first, so the launcher sees the
				// current edits. Then the mission UI opens for this instance's Id with
				// MissionInMind.Continue, stacked over the editor.
				this.PushIntoInstance();
				new MissionUi(new Mission(InstanceSpecification.i.Header.Id, MissionInMind.Continue)).ActivateGui(GuiActivateType.Stack);
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// The campaign panel has an allowance editor with the same infinity-keeping clamp and
		/// setter as the multiplayer panel, and a button that opens the campaign launcher.
		/// </summary>
		private void Gui_CampaignHeader()
		{
			GUILayout.BeginArea(S.Unscale(this.SO.R_SpecificHeaderPanel), MapInstanceEditor_Selection._locFile.Get("Area_CampaignSettings", "Campaign Settings", true), this.SO.STYLE_Panel);
			this._specificScroll = GUILayout.BeginScrollView(this._specificScroll, this.SO.STYLE_ScrollView, new GUILayoutOption[0]);
			// The steps of 10000, the parse fallback of 1000000 and the 0 to 1000000000 range all
			// match the multiplayer panel.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_ResourcePointAllowance3", "Resource point allowance (Multiplayer Player Only)", true), (float)InstanceSpecification.i.Header.CommonSettings.ResourcePointAllowance, 0, (float t) => t - 10000f, (float t) => t + 10000f, (StringToNumConversion s) => s.ReturnIfSuccess(1000000f), delegate(float t)
			{
				if (t != float.PositiveInfinity)
				{
					return Mathf.Clamp(t, 0f, 1000000000f);
				}
				return float.PositiveInfinity;
			}, delegate(float t)
			{
				InstanceSpecification.i.Header.CommonSettings.ResourcePointAllowance = (t == float.PositiveInfinity) ? t : (int)t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_ResourcePointAllowance3_Tip", "The resource point allowance. Resource points are used to buy resource and vehicles before the match starts. Resource can be brought over from one mission to the next.", true), 200f), false);
			if (MapEditorGuiCommon.StandardButton(MapInstanceEditor_Selection._locFile.Get("Button_CampaignLauncher", "Open the Campaign Launcher.", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_CampaignLauncher_Tip", "No obligation to start the campaign but you can... to get back to the editor if you do start the campaign you'll need to go via the main menu.", true), 200f)))
			{
				// PushIntoInstance runs before the launcher is built, so the selected instance's
				// board ownership is up to date. The launcher itself is built from Planet.i, not
				// from the selected instance.
				this.PushIntoInstance();
				new CampaignLaunchUi(new CampaignLaunch(Planet.i)).ActivateGui(GuiActivateType.Stack);
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// The designer panel holds only a launcher button. It pushes board ownership and then
		/// opens the designer launcher for Planet.i, stacked over the editor.
		/// </summary>
		private void Gui_DesignerHeader()
		{
			GUILayout.BeginArea(S.Unscale(this.SO.R_SpecificHeaderPanel), MapInstanceEditor_Selection._locFile.Get("Area_DesignerSettings", "Designer Settings", true), this.SO.STYLE_Panel);
			this._specificScroll = GUILayout.BeginScrollView(this._specificScroll, this.SO.STYLE_ScrollView, new GUILayoutOption[0]);
			if (MapEditorGuiCommon.StandardButton(MapInstanceEditor_Selection._locFile.Get("Button_DesignerLauncher", "Open the Designer Launcher.", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_DesignerLauncher_Tip", "No obligation to start the designer but you can do... to get back to the editor if you do start the designer you'll need to go via the main menu.", true), 200f)))
			{
				this.PushIntoInstance();
				new DesignerLaunchUi(new DesignerLaunch(Planet.i)).ActivateGui(GuiActivateType.Stack);
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Edits the selected header's CommonSettings plus its Status. Strings and booleans are
		/// assigned from each editor's return value. DropDownMenu lists receive the target object
		/// and write through their item lambdas, while the two value menus get a predicate and a
		/// setter. Numeric fields go through EditAttributePlusMinus with step functions, a parse
		/// fallback, a clamp and a setter.
		/// </summary>
		private void Gui_CommonHeader()
		{
			GUILayout.BeginArea(S.Unscale(this.SO.R_CommonHeaderPanel), MapInstanceEditor_Selection._locFile.Get("Area_CommonSettings", "Common Settings", true), this.SO.STYLE_Panel);
			this._commonScroll = GUILayout.BeginScrollView(this._commonScroll, this.SO.STYLE_ScrollView, new GUILayoutOption[0]);
			// The custom script name is stored as typed; it is not checked against anything at
			// this point.
			InstanceSpecification.i.Header.CommonSettings.CustomScriptName = MapEditorGuiCommon.StringEditor(MapInstanceEditor_Selection._locFile.Get("Input_CustomScript", "Custom script name", true), InstanceSpecification.i.Header.CommonSettings.CustomScriptName, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Input_CustomScript_Tip", "if you want a custom script to run during your instance then enter the name of it here, The user will need to have the script installed via a mod for this to work. Custom scripts should have the IInstanceCustomCode interface on them.", true), 200f));
			// The song hashtag tooltip adds the two MusicHashTagHelp texts to the localised intro,
			// each separated by a blank line.
			InstanceSpecification.i.Header.CommonSettings.SongHashTag = MapEditorGuiCommon.StringEditor(MapInstanceEditor_Selection._locFile.Get("Input_SongHashTags", "Song hashtags", true), InstanceSpecification.i.Header.CommonSettings.SongHashTag, new ToolTip(MapInstanceEditor_Selection._locFile.Format("Input_SongHashTags_Tip", "Add music preferences for this particular instance.\n\n{0}\n\n{1}", new object[]
			{
				MusicHashTagHelp.InstanceSongUsage,
				MusicHashTagHelp.HashTagFieldDescription
			}), 200f));
			// Status lives on the header, so this menu receives the header. Every other
			// DropDownMenu below receives CommonSettings.
			this.DDM_Status.List(InstanceSpecification.i.Header, false);
			// The order of these List calls sets the on-screen order, which differs from the order
			// in which the constructor built the menus.
			this.DDM_FogOfWarType.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_HeartStoneRequirement.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_HeartstonePlacement.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_WarpAbility.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_ConstructableCleanUp.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_AvatarAvailability.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_AutoAssignType.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_AvatarDamage.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_BlueprintSpawningOptions.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_DesignerOptions.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_SaveAndLoad.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_Bribing.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_BuildBar.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_BuildMode.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_AccessToThirdPersonView.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_AccessToMap.List(InstanceSpecification.i.Header.CommonSettings, false);
			this.DDM_Lucky.List(InstanceSpecification.i.Header.CommonSettings, false);
			// Reference frame and material cap are value menus, so their binding to CommonSettings
			// is written here rather than inside item lambdas.
			this.DDM_ReferenceFramemode.List((ReferenceFrameMode I) => InstanceSpecification.i.Header.CommonSettings.ReferenceFrameType == I, delegate(ReferenceFrameMode I)
			{
				InstanceSpecification.i.Header.CommonSettings.ReferenceFrameType = I;
			}, new GUILayoutOption[0]);
			// Five flags for the F1 menu. Each BoolEditor returns the possibly toggled value,
			// which is written straight back.
			InstanceSpecification.i.Header.CommonSettings.DisplayEnemiesInMenu = MapEditorGuiCommon.BoolEditor(MapInstanceEditor_Selection._locFile.Get("Input_DisplayEnemyForces", "Display Enemy Forces", true), InstanceSpecification.i.Header.CommonSettings.DisplayEnemiesInMenu, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Input_DisplayEnemyForces_Tip", "In the F1 menu shall the enemy troops and reinforcements be displayed?", true), 200f));
			InstanceSpecification.i.Header.CommonSettings.DisplayReinforcementsInMenu = MapEditorGuiCommon.BoolEditor(MapInstanceEditor_Selection._locFile.Get("Input_DisplayReinformcements", "Display Reinformcements", true), InstanceSpecification.i.Header.CommonSettings.DisplayReinforcementsInMenu, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Input_DisplayReinformcements_Tip", "In the F1 menu shall the friendly troops and reinforcements be displayed?", true), 200f));
			InstanceSpecification.i.Header.CommonSettings.DisplayRelationshipMatrix = MapEditorGuiCommon.BoolEditor(MapInstanceEditor_Selection._locFile.Get("Input_DisplayRelationshipMatrix", "Display Relationship matrix", true), InstanceSpecification.i.Header.CommonSettings.DisplayRelationshipMatrix, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Input_DisplayRelationshipMatrix_Tip", "In the F1 menu shall the relationships and bios of the different nations be displayed?", true), 200f));
			InstanceSpecification.i.Header.CommonSettings.DisplayNextEnemyWaveSpawn = MapEditorGuiCommon.BoolEditor(MapInstanceEditor_Selection._locFile.Get("Input_DisplaySpawn", "Display spawn next wave button", true), InstanceSpecification.i.Header.CommonSettings.DisplayNextEnemyWaveSpawn, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Input_DisplaySpawn_Tip", "In the F1 menu shall it be possible to spawn the next wave of enemies early?", true), 200f));
			InstanceSpecification.i.Header.CommonSettings.DisplayFailureConditions = MapEditorGuiCommon.BoolEditor(MapInstanceEditor_Selection._locFile.Get("Input_DisplayFailureConditions", "Display failure conditions", true), InstanceSpecification.i.Header.CommonSettings.DisplayFailureConditions, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Input_DisplayFailureConditions_Tip", "In the F1 menu shall it be possible to view the failure conditions?", true), 200f));
			// Par time moves in 15-second steps, uses 180 as the parse fallback and is held
			// between 0 and 360000 seconds, which is 100 hours. It is then truncated to int, so
			// 90.9 becomes 90.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_ParTime", "Par time [seconds]", true), (float)InstanceSpecification.i.Header.CommonSettings.ParTime, 0, (float t) => t - 15f, (float t) => t + 15f, (StringToNumConversion s) => s.ReturnIfSuccess(180f), (float t) => Mathf.Clamp(t, 0f, 360000f), delegate(float t)
			{
				InstanceSpecification.i.Header.CommonSettings.ParTime = (int)t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_ParTime_Tip", "The mission par time (seconds). Player score depends on how quickly they finish the mission and this is the expected time. Relevant to missions and campaigns.", true), 200f), false);
			// These four toggles record whether the matching slider appears in the campaign
			// launch. The values those sliders control are edited further down.
			InstanceSpecification.i.Header.CommonSettings.DifficultyDamageModifierAllowEdit = GUILayout.Toggle(InstanceSpecification.i.Header.CommonSettings.DifficultyDamageModifierAllowEdit, MapInstanceEditor_Selection._locFile.Get("Toggle_ShowDamageDifficultySlider", "Show damage difficulty slider in campaign launch", true), Array.Empty<GUILayoutOption>());
			InstanceSpecification.i.Header.CommonSettings.DesignDifficultyWeightingAllowEdit = GUILayout.Toggle(InstanceSpecification.i.Header.CommonSettings.DesignDifficultyWeightingAllowEdit, MapInstanceEditor_Selection._locFile.Get("Toggle_ShowDesignDifficultySlider", "Show design difficulty slider in campaign launch", true), Array.Empty<GUILayoutOption>());
			InstanceSpecification.i.Header.CommonSettings.EnemyBlockDestroyedResourceDropAllowEdit = GUILayout.Toggle(InstanceSpecification.i.Header.CommonSettings.EnemyBlockDestroyedResourceDropAllowEdit, MapInstanceEditor_Selection._locFile.Get("Toggle_ShowResourceGather", "Show resource gather from salvage fraction slider in campaign launch", true), Array.Empty<GUILayoutOption>());
			InstanceSpecification.i.Header.CommonSettings.FactionHqGrowFactorAllowEdit = GUILayout.Toggle(InstanceSpecification.i.Header.CommonSettings.FactionHqGrowFactorAllowEdit, MapInstanceEditor_Selection._locFile.Get("Toggle_ShowHqGrowth", "Show HQ growth factor slider in campaign launch", true), Array.Empty<GUILayoutOption>());
			// The damage multiplier moves in steps of 0.05 and is held between 0.2 and 5. Its
			// parse fallback of 0 lies below that range, and the clamp raises it to 0.2 whenever
			// the clamp runs.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_DamageDifficultyMultiplier", "Damage Difficulty Multiplier", true), InstanceSpecification.i.Header.CommonSettings.DifficultyDamageModifier, 2, (float t) => t - 0.05f, (float t) => t + 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0.2f, 5f), delegate(float t)
			{
				InstanceSpecification.i.Header.CommonSettings.DifficultyDamageModifier = t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_DamageDifficultyMultiplier_Tip", "Multiplier and dividing term for enemy damage and player damage respectively.", true), 200f), false);
			// This field edits FactionHqGrowthFactor: steps of 0.05, a range of 0.1 to 10 and a
			// parse fallback of 1.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_AIMaterialEfficiencyMultiplier", "AI Material Gathering Efficiency Multiplier", true), InstanceSpecification.i.Header.CommonSettings.FactionHqGrowthFactor, 2, (float t) => t - 0.05f, (float t) => t + 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0.1f, 10f), delegate(float t)
			{
				InstanceSpecification.i.Header.CommonSettings.FactionHqGrowthFactor = t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_AIMaterialEfficiencyMultiplier_Tip", "Rate at which enemies gather materials from resource zones ( a multiplier their material gathering efficiency- so if set to 2 they get 2 materials for each 1 material they take from the zone.). Only applies to out of play forces.", true), 200f), false);
			// Design difficulty weighting moves in steps of 0.25 within 0 to 3. Starting from 0,
			// twelve presses reach the top.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_DesignDifficultyMultiplier", "Design Difficulty Multiplier", true), InstanceSpecification.i.Header.CommonSettings.DesignDifficultyWeighting, 2, (float t) => t - 0.25f, (float t) => t + 0.25f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 3f), delegate(float t)
			{
				InstanceSpecification.i.Header.CommonSettings.DesignDifficultyWeighting = t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_DesignDifficultyMultiplier_Tip", "In campaign... difficulty weighting towards the spawning of more difficult vehicles.", true), 200f), false);
			// The salvage fraction moves in steps of 0.01 within 0 to 0.1, giving ten steps above
			// zero. Its parse fallback of 0.1 is the top of the range.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_SalvageFraction", "Salvage fraction", true), InstanceSpecification.i.Header.CommonSettings.EnemyBlockDestroyedResourceDrop, 2, (float t) => t - 0.01f, (float t) => t + 0.01f, (StringToNumConversion s) => s.ReturnIfSuccess(0.1f), (float t) => Mathf.Clamp(t, 0f, 0.1f), delegate(float t)
			{
				InstanceSpecification.i.Header.CommonSettings.EnemyBlockDestroyedResourceDrop = t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_SalvageFraction_Tip", "In campaign... resource drop of killing enemy vehicles", true), 200f), false);
			MapEditorGuiCommon.DisplayHeader(MapInstanceEditor_Selection._locFile.Get("Header_MaterialCaps", "Material caps", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Header_MaterialCaps_Tip", "Configure material caps for the planet", true), 200f));
			// The value menu for material cap type. Its two items, Off and Replenish, were built
			// in the constructor.
			this.DDM_MaterialCapType.List((MaterialCapType t) => InstanceSpecification.i.Header.CommonSettings.MaterialCapType == t, delegate(MaterialCapType t)
			{
				InstanceSpecification.i.Header.CommonSettings.MaterialCapType = t;
			}, new GUILayoutOption[0]);
			// The material cap addition moves in steps of 1000 within 0 to 1000000000. It is
			// stored as a float without truncation, unlike the integer fields above.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_MaterialCap", "Material cap plus/minus", true), InstanceSpecification.i.Header.CommonSettings.MaterialCapPlusMinus, 0, (float t) => t - 1000f, (float t) => t + 1000f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 1000000000f), delegate(float t)
			{
				InstanceSpecification.i.Header.CommonSettings.MaterialCapPlusMinus = t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_MaterialCap_Tip", "In campaign... the cap of materials is based on the total quantity in resource zones when the game starts. You can add to that cap here.", true), 200f), false);
			// The material cap multiplier moves in steps of 0.05 within 0.5 to 2, with a parse
			// fallback of 1.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Selection._locFile.Get("Option_MaterialCapFactor", "Material cap factor", true), InstanceSpecification.i.Header.CommonSettings.MaterialCapMultiplier, 2, (float t) => t - 0.05f, (float t) => t + 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0.5f, 2f), delegate(float t)
			{
				InstanceSpecification.i.Header.CommonSettings.MaterialCapMultiplier = t;
			}, new ToolTip(MapInstanceEditor_Selection._locFile.Get("Option_MaterialCapFactor_Tip", "In campaign... you can multiply the calculated material cap here. Increasing this value will lead to larger scale campaigns. The multiplication is applied after the above addition.", true), 200f), false);
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// The delete button for the selected instance. Nothing is removed until the user confirms
		/// in the popup. The callback runs later, so it reads InstanceSpecification.i as it stands
		/// at that moment.
		/// </summary>
		private void Gui_EditButtons()
		{
			if (MapEditorGuiCommon.DeleteButton(MapInstanceEditor_Selection._locFile.Get("Button_DeleteThisInstance", "Delete this instance", true), new ToolTip(MapInstanceEditor_Selection._locFile.Get("Button_DeleteThisInstance_Tip", "Permanently delete this instance", true), 200f)))
			{
				// The popup shows the instance's name in its message and passes the user's choice
				// to the callback as a bool. The button labels are the literal strings "Yes" and
				// "No".
				GuiPopUp.Instance.Add(new PopupConfirmation(MapInstanceEditor_Selection._locFile.Get("Popup_DeleteThisInstance", "Confirm deletion of Instance", true), MapInstanceEditor_Selection._locFile.Format("Popup_DeleteThisInstance_Desc", "Are you sure you want to delete {0}", new object[]
				{
					InstanceSpecification.i.Header.Name
				}), delegate(bool b)
				{
					// On Yes, board ownership is stored, the instance is removed from the planet
					// and a replacement is chosen. On No, nothing changes.
					if (b)
					{
						this.DeselectInstance();
						Planet.i.RemoveInstance(InstanceSpecification.i);
						// The fallback selection tries campaigns, then missions, then multiplayer
						// maps, then designers. If all four are empty, InstanceSpecification.i
						// keeps pointing at the deleted instance.
						if (Planet.i.Campaigns.InstanceCount > 0)
						{
							// The first campaign becomes the selection, and the return skips the
							// remaining fallbacks.
							this.SelectNewInstance(Planet.i.Campaigns.Instances[0]);
							return;
						}
						if (Planet.i.Missions.InstanceCount > 0)
						{
							this.SelectNewInstance(Planet.i.Missions.Instances[0]);
							return;
						}
						if (Planet.i.MultiplayerMaps.InstanceCount > 0)
						{
							this.SelectNewInstance(Planet.i.MultiplayerMaps.Instances[0]);
							return;
						}
						if (Planet.i.Designers.InstanceCount > 0)
						{
							this.SelectNewInstance(Planet.i.Designers.Instances[0]);
						}
					}
				}, "Yes", "No"));
			}
		}

		/// <summary>
		/// Switches the selection. If an instance is already selected, its board ownership is
		/// stored first. The new instance's territory is then assigned to sections of
		/// WorldSpecification.i.BoardLayout before it becomes InstanceSpecification.i. Passing null
		/// stores the old ownership but keeps the old selection.
		/// </summary>
		public void SelectNewInstance(InstanceSpecification i)
		{
			if (InstanceSpecification.i != null)
			{
				this.DeselectInstance();
			}
			if (i != null)
			{
				// This runs before the static is reassigned, so the board layout already holds the
				// new territory by the time any panel reads the new selection.
				i.Territory.AssignToMapBoardSection(WorldSpecification.i.BoardLayout);
				InstanceSpecification.i = i;
			}
		}

		/// <summary>
		/// Only pushes the state. InstanceSpecification.i is not cleared and keeps its value
		/// afterwards.
		/// </summary>
		private void DeselectInstance()
		{
			this.PushIntoInstance();
		}

		/// <summary>
		/// Copies board section ownership back into the selected instance's territory, and does
		/// nothing when no instance is selected. It is called before switching the selection,
		/// before each launcher opens and before the planet is saved.
		/// </summary>
		private void PushIntoInstance()
		{
			if (InstanceSpecification.i != null)
			{
				InstanceSpecification.i.Territory.SaveMapBoardSectionOwnership();
			}
		}

		/// <summary>
		/// A public hook for planet saving. It pushes board ownership into the selected instance so
		/// the saved data includes the latest board edits.
		/// </summary>
		public void AboutToSavePlanet()
		{
			this.PushIntoInstance();
		}

		/// <summary>
		/// The localisation file loaded by the static constructor. Labels, tooltips and default
		/// names in this class are read from it.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// Set by the constructor to the newest editor.
		/// </summary>
		public static MapInstanceEditor_Selection me;

		/// <summary>
		/// The scroll offset for the selection list, written back from BeginScrollView on each
		/// call.
		/// </summary>
		private Vector2 _instanceSelectScroll = new Vector2(0f, 0f);

		/// <summary>
		/// Faction setup styles loaded through LazyLoader and used for the name and description
		/// boxes.
		/// </summary>
		private SO_MapEditorFactionSetup _ss = null;

		/// <summary>
		/// Replaced by OnGuiActive and listed only by the mission panel.
		/// </summary>
		private DropDownMenuAlt<ObjectId> DDM_FactionSelect = null;

		private DropDownMenuAlt<MaterialCapType> DDM_MaterialCapType = null;

		private DropDownMenuAlt<ReferenceFrameMode> DDM_ReferenceFramemode = null;

		/// <summary>
		/// The DropDownMenu fields from here down are filled once by the constructor and bound to
		/// the selected instance's settings on each draw, so changing the selection needs no
		/// rebuild.
		/// </summary>
		private DropDownMenu<InstanceConstants> DDM_FogOfWarType = null;

		private DropDownMenu<InstanceConstants> DDM_HeartStoneRequirement = null;

		private DropDownMenu<InstanceConstants> DDM_WarpAbility = null;

		private DropDownMenu<InstanceConstants> DDM_ConstructableCleanUp = null;

		private DropDownMenu<InstanceConstants> DDM_AvatarAvailability = null;

		private DropDownMenu<InstanceConstants> DDM_AutoAssignType = null;

		private DropDownMenu<InstanceConstants> DDM_AvatarDamage = null;

		private DropDownMenu<InstanceConstants> DDM_HeartstonePlacement = null;

		private DropDownMenu<InstanceConstants> DDM_BlueprintSpawningOptions = null;

		private DropDownMenu<InstanceConstants> DDM_DesignerOptions = null;

		private DropDownMenu<InstanceConstants> DDM_SaveAndLoad = null;

		/// <summary>
		/// Typed on InstanceHeader, unlike its neighbours, because Status lives on the header.
		/// </summary>
		private DropDownMenu<InstanceHeader> DDM_Status = null;

		private DropDownMenu<InstanceConstants> DDM_Bribing = null;

		private DropDownMenu<InstanceConstants> DDM_BuildBar = null;

		private DropDownMenu<InstanceConstants> DDM_BuildMode = null;

		private DropDownMenu<InstanceConstants> DDM_AccessToMap = null;

		private DropDownMenu<InstanceConstants> DDM_AccessToThirdPersonView = null;

		private DropDownMenu<InstanceConstants> DDM_Lucky = null;

		/// <summary>
		/// Shared by all four type-specific panels. Only one of them is drawn at a time, so
		/// switching to an instance of another type keeps this scroll offset.
		/// </summary>
		private Vector2 _specificScroll = Vector2.zero;

		/// <summary>
		/// The scroll offset for the common settings panel.
		/// </summary>
		private Vector2 _commonScroll = Vector2.zero;

		/// <summary>
		/// The scroll offset for the name, summary and paragraph area of the edit panel.
		/// </summary>
		private Vector2 _mainEditScrollView = Vector2.zero;

		/// <summary>
		/// The scroll offset for the error checking panel.
		/// </summary>
		private Vector2 _errorScroll = Vector2.zero;
	}
}
