/*
 * Holds the game's named button definitions as public static UiDef fields and fills them all in
 * one pass through BuildAll. Each definition pairs an icon name and a Guid with an optional
 * tooltip. The tooltip text is looked up by key in one localisation file, opened when the class is
 * first used. Until BuildAll runs, and whenever it returns early under unit testing, every UiDef
 * field stays null, so callers must run BuildAll before reading any of them. Several definitions
 * also get a keyboard shortcut from the player profile's FtdKeyMap, so BuildAll also depends on
 * the profile system being ready.
 */
using System;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Gifs.Reader;
using static SeltaVel.FromTheDepths.Game.LazyLoader;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd
{
	/// <summary>
	/// A static holder with no instances. Every field is public and writable, so any code can read
	/// or replace it. Each call to BuildAll builds fresh UiDef objects and overwrites the fields it
	/// assigns, while references taken before that call keep pointing at the earlier objects.
	/// </summary>
	public static class FtdUiDefs
	{
		/// <summary>
		/// Created by a static field initializer, so Loc.GetFile runs when FtdUiDefs is first
		/// touched, before BuildAll. Every tooltip string below comes from this one file by key. A
		/// key used twice, such as UI_Pause_Tip, gives both buttons the same text.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("UIDefinitions");

		/// <summary>
		/// The explicit null initializers on this and a few other fields change nothing. Static
		/// reference fields already start as null, so every UiDef in the class reads as null until
		/// BuildAll assigns it, whether or not it has an initializer.
		/// </summary>
		public static UiDef IsInvincible = null;

		/// <summary>
		/// Shares the icon name "invincible" with IsInvincible but has its own Guid and tooltip
		/// key. Going by their tooltip text, one states that the vehicle is invulnerable and the
		/// other offers to make it so.
		/// </summary>
		public static UiDef MakeInvincible = null;

		public static UiDef PlayerToolbarEdit = null;

		/// <summary>
		/// One of the few definitions that also gets a left-click key binding after construction,
		/// here taken from the INVENTORY entry of FtdKeyMap.
		/// </summary>
		public static UiDef INVENTORY = null;

		public static UiDef FREEZE = null;

		public static UiDef SHRINK = null;

		public static UiDef SWAP = null;

		public static UiDef MIRROR = null;

		/// <summary>
		/// The VIEW_ fields are build-view filters (colour, drag, mass, important, no-structure,
		/// surface, cost, mimic). BuildAll gives none of them a key binding or a changed
		/// background.
		/// </summary>
		public static UiDef VIEW_NORMAL;

		public static UiDef VIEW_DRAG;

		public static UiDef VIEW_MASS;

		public static UiDef VIEW_IMPORTANT;

		public static UiDef VIEW_NOSTRUCT;

		public static UiDef VIEW_SURFACE;

		public static UiDef VIEW_COST;

		public static UiDef VIEW_MIMIC;

		/// <summary>
		/// Detection-range overlays, one per sensor kind: active and passive sonar, active and
		/// passive radar, wireless, visible and infrared. All of them are plain entries, with an
		/// icon, a Guid and a tooltip.
		/// </summary>
		public static UiDef DET_SONAR;

		public static UiDef DET_PASSIVE_SONAR;

		public static UiDef DET_RADAR;

		public static UiDef DET_PASSIVE_RADAR;

		public static UiDef DET_WIRELESS;

		public static UiDef DET_VISIBLE;

		public static UiDef DET_IR;

		/// <summary>
		/// MAIN_HULL, AI, FREEZE and SHRINK are the only definitions given the FANCY background.
		/// MAIN_HULL is also the only one given an explicit size.
		/// </summary>
		public static UiDef MAIN_HULL = null;

		public static UiDef AI = null;

		public static UiDef ANNOTATIONS = null;

		/// <summary>
		/// Repairs, Build, Pause and COMMODITIES each get an INSTANT key binding from FtdKeyMap
		/// once they are constructed.
		/// </summary>
		public static UiDef Repairs;

		public static UiDef Build;

		public static UiDef MissionInfo;

		public static UiDef DiplomacyInfo;

		public static UiDef Pause;

		/// <summary>
		/// Pause_NoKey reuses Pause's Guid and tooltip key but has a different icon name and no key
		/// binding.
		/// </summary>
		public static UiDef Pause_NoKey;

		public static UiDef DetectionLines;

		/// <summary>
		/// COMMODITIES and COMMODITIES_MAP share an icon name and Guid. They differ in tooltip key,
		/// and only COMMODITIES is bound to a key.
		/// </summary>
		public static UiDef COMMODITIES;

		public static UiDef COMMODITIES_MAP;

		public static UiDef FLEETTRANSIT;

		/// <summary>
		/// Four resource ladders follow: ammo, fuel, energy and material, seven steps each. Their
		/// tooltip text names 0, 20, 30, 50, 70, 80 and 100 percent, but those numbers exist only
		/// in the text, and nothing in this class stores or applies them.
		/// </summary>
		public static UiDef AMMO_EMPTY;

		public static UiDef AMMO_MINIMUM;

		public static UiDef AMMO_LOW;

		public static UiDef AMMO_MEDIUM;

		public static UiDef AMMO_HIGH;

		public static UiDef AMMO_SUPERHIGH;

		public static UiDef AMMO_FULL;

		public static UiDef FUEL_EMPTY;

		public static UiDef FUEL_MINIMUM;

		public static UiDef FUEL_LOW;

		public static UiDef FUEL_MEDIUM;

		public static UiDef FUEL_HIGH;

		public static UiDef FUEL_SUPERHIGH;

		public static UiDef FUEL_FULL;

		public static UiDef ENERGY_EMPTY;

		public static UiDef ENERGY_MINIMUM;

		public static UiDef ENERGY_LOW;

		public static UiDef ENERGY_MEDIUM;

		public static UiDef ENERGY_HIGH;

		public static UiDef ENERGY_SUPERHIGH;

		public static UiDef ENERGY_FULL;

		public static UiDef MATERIAL_EMPTY;

		public static UiDef MATERIAL_MINIMUM;

		public static UiDef MATERIAL_LOW;

		public static UiDef MATERIAL_MEDIUM;

		public static UiDef MATERIAL_HIGH;

		public static UiDef MATERIAL_SUPERHIGH;

		public static UiDef MATERIAL_FULL;

		/// <summary>
		/// ONE_PERCENT, FIVE_PERCENT and TEN_PERCENT are built with the same Guid and are told
		/// apart by icon name and tooltip key. Only TEN_PERCENT has its background changed
		/// afterwards.
		/// </summary>
		public static UiDef ONE_PERCENT;

		public static UiDef FIVE_PERCENT;

		public static UiDef TEN_PERCENT;

		/// <summary>
		/// The underscore-prefixed fields are still public like the rest. They cover firing on and
		/// off, four movement modes (off, patrol, fleet, automatic), docking, attacking salvage and
		/// building on a force.
		/// </summary>
		public static UiDef _firingIsOn;

		public static UiDef _firingIsOff;

		public static UiDef _movementOff;

		public static UiDef _movementPatrol;

		public static UiDef _movementFleet;

		public static UiDef _movementAuto;

		public static UiDef _dock;

		public static UiDef _salvage;

		public static UiDef _build;

		/// <summary>
		/// Four travel-mode designations for a force: water, all-terrain, land and air. Each
		/// carries its own tooltip describing where that mode can go.
		/// </summary>
		public static UiDef FORCE_WATER_MODE;

		public static UiDef FORCE_ALLTERRAIN_MODE;

		public static UiDef FORCE_LAND_MODE;

		public static UiDef FORCE_AIR_MODE;

		public static UiDef PLAY_FORCE;

		public static UiDef PULL_FORCE;

		public static UiDef MERGE_FORCES;

		public static UiDef MERGE_FORCES_WITH_STRUCTURES;

		public static UiDef SPLIT_FORCES;

		public static UiDef WARP_TO_FORCE;

		public static UiDef BEGIN_REPAIRS;

		public static UiDef END_REPAIRS;

		public static UiDef FLEET_NAME;

		public static UiDef FORCE_NAME;

		public static UiDef BUY_FUEL;

		public static UiDef BUY_AMMO;

		public static UiDef DUPLICATE_FORCE;

		public static UiDef RETROFIT;

		public static UiDef RETROFIT_QUICK;

		public static UiDef RECYCLE_FORCE;

		public static UiDef KILL_FORCE;

		public static UiDef KILL_FORCE_BLUEPRINT;

		public static UiDef EDIT_AI;

		/// <summary>
		/// Four supply roles, off, creator, cargo and user. Creator, cargo and user are built from
		/// ProTips rather than plain ToolTips, so that they can carry an animated segment.
		/// </summary>
		public static UiDef SUPPLY_Off;

		public static UiDef SUPPLY_CREATOR;

		public static UiDef SUPPLY_CARGO;

		public static UiDef SUPPLY_USER;

		/// <summary>
		/// Six supply-chain index buttons, 0 to 5. BuildAll gives all six the same chainIndexTip,
		/// so only their icon names and Guids tell them apart.
		/// </summary>
		public static UiDef HIERARCHY_0;

		public static UiDef HIERARCHY_1;

		public static UiDef HIERARCHY_2;

		public static UiDef HIERARCHY_3;

		public static UiDef HIERARCHY_4;

		public static UiDef HIERARCHY_5;

		public static UiDef MAKE_FLAGSHIP;

		public static UiDef WITHDRAW;

		public static UiDef INCREASE_PRIORITY;

		public static UiDef BINOS;

		/// <summary>
		/// CANNOT_PLAY and CANNOT_PULL are the two definitions built without any tooltip argument.
		/// Their siblings for suppressed, drone and dead-blueprint forces each carry an explaining
		/// tooltip.
		/// </summary>
		public static UiDef CANNOT_PLAY;

		public static UiDef CANNOT_PLAY_DEAD_BLUEPRINT;

		public static UiDef CANNOT_PLAY_DRONE;

		public static UiDef CANNOT_PULL_SUPRESSED;

		public static UiDef CANNOT_PULL;

		public static UiDef RETREAT;

		public static UiDef REMOVE_FROM_SELECTION;

		public static UiDef Paths;

		/// <summary>
		/// The prefab capture-box controls: an add button, a remove button and a plain label for
		/// each of width, height and length. Alongside them sit the capture, save, clear, load,
		/// erase and mode buttons.
		/// </summary>
		public static UiDef PrefabWidthAdd;

		public static UiDef PrefabWidthRemove;

		public static UiDef PrefabWidth;

		public static UiDef PrefabHeightAdd;

		public static UiDef PrefabHeightRemove;

		public static UiDef PrefabHeight;

		public static UiDef PrefabLengthAdd;

		public static UiDef PrefabLengthRemove;

		public static UiDef PrefabLength;

		public static UiDef CapturePrefab;

		public static UiDef SavePrefab;

		public static UiDef ClearPrefab;

		public static UiDef LoadPrefab;

		public static UiDef EraseArea;

		public static UiDef PrefabMode;

		public static UiDef SubobjectMode;

		public static UiDef Rotate;

		/// <summary>
		/// Supply-line wand modes: clear, give, force give, take and force take. Per their text,
		/// the force variants fill to capacity rather than to procurement levels.
		/// </summary>
		public static UiDef TRANSIT_WAND_CLEAR;

		public static UiDef TRANSIT_WAND_GIVE;

		public static UiDef TRANSIT_WAND_FORCE_GIVE;

		public static UiDef TRANSIT_WAND_TAKE;

		public static UiDef TRANSIT_WAND_FORCE_TAKE;

		public static UiDef ResourceJettison;

		public static UiDef ResourcePickupOnOff;

		public static UiDef EnableAmmoProduction;

		public static UiDef EnableFuelProduction;

		/// <summary>
		/// TopSpeed and CruiseSpeed are movement-mode buttons. Going by their tooltip text, each
		/// replays a speed and the resource burn recorded for the vehicle.
		/// </summary>
		public static UiDef TopSpeed;

		public static UiDef CruiseSpeed;

		/// <summary>
		/// Three commodity-gift buttons, in steps of 1k, 10k and 100k. They share one tooltip
		/// wording apart from the amount marked in the text.
		/// </summary>
		public static UiDef Gift1k;

		public static UiDef Gift10k;

		public static UiDef Gift100k;

		/// <summary>
		/// Builds every definition in one fixed order, and returns first under unit testing. It
		/// reads _locFile, PrepGui.Get() for the priority tip image, and ProfileManager.Instance
		/// for the key map. If any of these throws partway, the fields assigned before that point
		/// keep their new objects and the later ones keep whatever they held before. A second call
		/// rebuilds everything with new objects.
		/// </summary>
		public static void BuildAll()
		{
			// The unit-testing check comes before any localisation, GUI-style or profile lookup.
			// Test runs therefore need none of those services, but every UiDef field is left
			// untouched, which means null on a first run.
			if(Get.IsUnitTesting)
			{
				return;
			}
			// Most entries follow the same shape: an icon name, a Guid, then a ToolTip built from
			// a localisation key plus English text, with 200f passed to every ToolTip in this
			// method. The <<...>> and <!...!> markers are passed through as part of the string.
			FtdUiDefs.Gift1k = new UiDef("gift1k", new Guid("07926923-fab0-4ea8-a6db-946043790fe9"), new ToolTip(_locFile.Get("UI_Gift1k_Tip", "Gift <<1k>> commodities to this force. Commodities are created by refineries and are giftable in your own territory and neighboring territories. <!You cannot do this in campaign battles.!>", true), 200f));
			FtdUiDefs.Gift10k = new UiDef("gift10k", new Guid("67efa577-18e6-4753-8bde-50e4decb39c3"), new ToolTip(_locFile.Get("UI_Gift10k_Tip", "Gift <<10k>> commodities to this force. Commodities are created by refineries and are giftable in your own territory and neighboring territories. <!You cannot do this in campaign battles.!>", true), 200f));
			FtdUiDefs.Gift100k = new UiDef("gift100k", new Guid("ae654e70-ba28-450a-8c7a-6bddee984f8c"), new ToolTip(_locFile.Get("UI_Gift100k_Tip", "Gift <<100k>> commodities to this force. Commodities are created by refineries and are giftable in your own territory and neighboring territories. <!You cannot do this in campaign battles.!>", true), 200f));
			FtdUiDefs.TopSpeed = new UiDef("speed_max", new Guid("3a9cb8cd-0f81-47e2-8332-ab5cc9ea70ce"), new ToolTip(_locFile.Get("UI_TopSpeed", "Activate top speed movement mode- you'll travel at the maximum speed the vehicle has ever been recorded traveling (and will burn the power, fuel and materials that it was burning at the time!)", true), 200f));
			FtdUiDefs.CruiseSpeed = new UiDef("speed_cruise", new Guid("0dc09537-720b-4a97-906c-909516baf93e"), new ToolTip(_locFile.Get("UI_CruiseSpeed", "Activate cruise speed movement mode (if a cruise speed has been manually measured from the 'V' menu). You'll travel at the recorded cruise speed (and will burn the power, fuel and materials that it was burning at the time!)", true), 200f));
			FtdUiDefs.ResourceJettison = new UiDef("ResourceJettison", new Guid("f35df2d6-e501-4bc3-b08a-d30ad995b8b5"), new ToolTip(_locFile.Get("UI_ResourceJettison", "Select resources to drop into a supply dump.", true), 200f));
			FtdUiDefs.ResourcePickupOnOff = new UiDef("dumpPickup", new Guid("6d4be9d0-1bd5-4a56-a90a-7ec51e769892"), new ToolTip(_locFile.Get("UI_DumpPickup", "Toggle the picking up of resource dumps. After you jettison resources this will be turned off to avoid your unit immediately picking up the dump.", true), 200f));
			FtdUiDefs.EnableAmmoProduction = new UiDef("ammoProduction", new Guid("6ab96014-d386-4bfe-a1d7-f0bad53a58d2"), new ToolTip(_locFile.Get("UI_AmmoProduction_Tip", "Enable the production of ammo from ammo processors", true), 200f));
			FtdUiDefs.EnableFuelProduction = new UiDef("fuelProduction", new Guid("fde3798f-28f2-4987-81c0-c40dae185c2d"), new ToolTip(_locFile.Get("UI_FuelProduction_Tip", "Enable the refineries that allow world-wide material transport.", true), 200f));
			FtdUiDefs.IsInvincible = new UiDef("invincible", new Guid("7ff9a34b-0dad-4281-9d91-e3768ecb8b11"), new ToolTip(_locFile.Get("UI_Invincible_Tip", "This vehicle IS invulnerable to damage and cannot be harmed (only available in designer mode).", true), 200f));
			FtdUiDefs.MakeInvincible = new UiDef("invincible", new Guid("cbeb6a7e-8685-4027-bde6-00a96c4709cf"), new ToolTip(_locFile.Get("UI_Invincible_Tip2", "Make this vehicle invulnerable to damage so that it cannot be harmed (only available in designer mode).", true), 200f));
			FtdUiDefs.PlayerToolbarEdit = new UiDef("inventoryItems", new Guid("c1707550-1409-4307-9b12-bf7f22192661"), new ToolTip(_locFile.Get("CharacterSheet_1", "Click to open your character sheet and adjust your inventory", true), 200f));
			// Rotate's tooltip invites a click to learn about rotating a design, but no key or
			// click handler is attached to it in this method.
			FtdUiDefs.Rotate = new UiDef("rotate", new Guid("954efafd-f890-4e1b-afd6-8d1e9f73397c"), new ToolTip(_locFile.Get("UI_Rotate_Tip", "Click to find out more about rotating the design when you have accidentally built the design backwards or sideways!", true), 200f));
			FtdUiDefs.TRANSIT_WAND_CLEAR = new UiDef("wandClear", new Guid("e8c2aaa2-1f69-4901-b4e9-d0428149d82a"), new ToolTip(_locFile.Get("UI_WandClear_Tip", "Clear supply lines. This wand will allow you to cancel supply lines. Right click to leave mode once you begin.", true), 200f));
			FtdUiDefs.TRANSIT_WAND_GIVE = new UiDef("wandGive", new Guid("2b2fd124-e091-4f13-967d-b4a1f80bd58e"), new ToolTip(_locFile.Get("UI_WandGive_Tip", "Pick fleets to GIVE supplies to. Right click to leave mode once you begin. ", true), 200f));
			FtdUiDefs.TRANSIT_WAND_FORCE_GIVE = new UiDef("wandForceGive", new Guid("1ab2a5ef-780d-4ff2-a3b2-c707ddf9666b"), new ToolTip(_locFile.Get("UI_WandForceGive_Tip", "Pick fleets to FORCE GIVE supplies to (we will give until they are full, not until their procurement levels are reached). Right click to leave mode once you begin.", true), 200f));
			FtdUiDefs.TRANSIT_WAND_TAKE = new UiDef("wandTake", new Guid("9f6c9b7b-2188-4343-83f9-450153215c90"), new ToolTip(_locFile.Get("UI_WandTake_Tip", "Pick fleets to TAKE supplies from. Right click to leave mode once you begin.", true), 200f));
			FtdUiDefs.TRANSIT_WAND_FORCE_TAKE = new UiDef("wandForceTake", new Guid("14cb8226-8407-49af-9d86-c84773bafb9f"), new ToolTip(_locFile.Get("UI_WandForceTake_Tip", "Pick fleets to FORCE TAKE supplies from (we will take until we are full, not until our procurement levels are reached). Right click to leave mode once you begin.", true), 200f));
			// Prefab and subobject mode entries come before the capture-box controls. Their order
			// here does not matter, because no entry reads another.
			FtdUiDefs.PrefabMode = new UiDef("prefabMode", new Guid("05f253d1-ec9c-454c-9781-17a1d15927c9"), new ToolTip(_locFile.Get("UI_PrefabMode_Tip", "Start prefab mode. This mode allows you to select, copy and save large chunks of your vehicle.", true), 200f));
			FtdUiDefs.SubobjectMode = new UiDef("SubobjectMode", new Guid("4c7a7dd9-4420-4ae5-a124-7786c7b06cc4"), new ToolTip(_locFile.Get("UI_SubobjectMode_Tip", "Load and save subobjects", true), 200f));
			FtdUiDefs.CapturePrefab = new UiDef("capturePrefab", new Guid("05f253d1-ec9c-454c-9781-17a1d15927c9"), new ToolTip(_locFile.Get("UI_CapturePrefab_Tip", "Capture the prefab now. Left clicking when in build mode (without the extended HUD) also does this.", true), 200f));
			FtdUiDefs.SavePrefab = new UiDef("savePrefab", new Guid("bf553f66-eef4-4105-bdd8-f2f75c3cf438"), new ToolTip(_locFile.Get("UI_SavePrefab_Tip", "Save the captured prefab to disk", true), 200f));
			FtdUiDefs.ClearPrefab = new UiDef("clearPrefab", new Guid("157d2a08-9ec3-4ca7-8fb0-21ca7cd780e9"), new ToolTip(_locFile.Get("UI_ClearPrefab_Tip", "Clear the prefab to allow the capture of a fresh one", true), 200f));
			FtdUiDefs.LoadPrefab = new UiDef("loadPrefab", new Guid("083e7937-6397-4e11-a2df-b8e4b9067000"), new ToolTip(_locFile.Get("UI_LoadPrefab_Tip", "Load a saved prefab", true), 200f));
			FtdUiDefs.EraseArea = new UiDef("eraseArea", new Guid("fea38e46-8d20-46bf-bd6b-e0715c9d3f94"), new ToolTip(_locFile.Get("UI_EraseArea_Tip", "Erase all blocks inside the current bounding box", true), 200f));
			// The three add buttons (width, height, length) all pass one shared Guid, and the
			// three remove buttons pass another. Their icon names and tooltip keys are what set
			// them apart. Per the text, a left click changes the size by 1m and a right click by
			// 5m.
			FtdUiDefs.PrefabWidthAdd = new UiDef("widthplus", new Guid("b8cb7925-e96a-4fc9-9c00-0b59475a768a"), new ToolTip(_locFile.Get("UI_WidthPlus_Tip", "Add 1m to the width of this prefab capture box. Right click to add 5m.", true), 200f));
			FtdUiDefs.PrefabWidthRemove = new UiDef("widthminus", new Guid("d83788bb-d65e-4d35-986a-f0866b95e71f"), new ToolTip(_locFile.Get("UI_WidthMinus_Tip", "Remove 1m from the width of this prefab capture box. Right click to remove 5m.", true), 200f));
			FtdUiDefs.PrefabWidth = new UiDef("width", Guid.Empty, new ToolTip(_locFile.Get("UI_Width_Tip", "The width of the prefab", true), 200f));
			FtdUiDefs.PrefabHeightAdd = new UiDef("heightplus", new Guid("b8cb7925-e96a-4fc9-9c00-0b59475a768a"), new ToolTip(_locFile.Get("UI_HeightPlus_Tip", "Add 1m to the height of this prefab capture box. Right click to add 5m.", true), 200f));
			FtdUiDefs.PrefabHeightRemove = new UiDef("heightminus", new Guid("d83788bb-d65e-4d35-986a-f0866b95e71f"), new ToolTip(_locFile.Get("UI_HeightMinus_Tip", "Remove 1m from the height of this prefab capture box. Right click to remove 5m.", true), 200f));
			FtdUiDefs.PrefabHeight = new UiDef("height", Guid.Empty, new ToolTip(_locFile.Get("UI_Height_Tip", "The height of the prefab", true), 200f));
			FtdUiDefs.PrefabLengthAdd = new UiDef("lengthplus", new Guid("b8cb7925-e96a-4fc9-9c00-0b59475a768a"), new ToolTip(_locFile.Get("UI_LengthPlus_Tip", "Add 1m to the length of this prefab capture box. Right click to add 5m.", true), 200f));
			FtdUiDefs.PrefabLengthRemove = new UiDef("lengthminus", new Guid("d83788bb-d65e-4d35-986a-f0866b95e71f"), new ToolTip(_locFile.Get("UI_LengthMinus_Tip", "Remove 1m from the length of this prefab capture box. Right click to remove 5m.", true), 200f));
			FtdUiDefs.PrefabLength = new UiDef("length", Guid.Empty, new ToolTip(_locFile.Get("UI_Length_Tip", "The length of the prefab", true), 200f));
			// Paths toggles display of the AI's paths and actions. It is a plain entry, with no
			// key binding or background change.
			FtdUiDefs.Paths = new UiDef("paths", new Guid("e246a78a-eeab-4775-8b3e-63ed99759716"), new ToolTip(_locFile.Get("UI_Paths_Tip", "Display the paths and actions of the AI on your vehicles", true), 200f));
			FtdUiDefs.REMOVE_FROM_SELECTION = new UiDef("cross", new Guid("558fe9d3-a802-406b-b6d0-069e0d837d6f"), new ToolTip(_locFile.Get("UI_Cross_Tip", "Remove this fleet from the current selection", true), 200f));
			// Built with only an icon name and a Guid, so this definition has no hover text at
			// all. The same is true of CANNOT_PLAY four lines below.
			FtdUiDefs.CANNOT_PULL = new UiDef("cannotPull", new Guid("421d9787-569d-4570-a45e-36e12d3353dc"));
			// The tooltip text gives the suppression rule as at least 10% of health lost in the
			// last 15 seconds. That rule is stated only in the text and is not checked here.
			FtdUiDefs.CANNOT_PULL_SUPRESSED = new UiDef("supress", new Guid("21bf4dfb-cb8d-4ab7-8a78-8809973aa040"), new ToolTip(_locFile.Get("UI_Suppress_Tip", "This force is suppressed by enemy fire and cannot be withdrawn (it's lost at least 10% of it's health in the last 15 seconds). You will have to break supression or scrap it.", true), 200f));
			FtdUiDefs.CANNOT_PLAY_DRONE = new UiDef("drone", new Guid("a0b2d64b-0afe-41a0-bb32-dbd7b387f0a7"), new ToolTip(_locFile.Get("UI_Drone_Tip", "This force cannot be played because it is a drone of a mothership- play the mothership force instead", true), 200f));
			FtdUiDefs.CANNOT_PLAY_DEAD_BLUEPRINT = new UiDef("cannotPlayBlueprint", new Guid("c86abe1e-fa46-401b-9dcf-14fbd10fd5db"), new ToolTip(_locFile.Get("UI_CannotPlayBlueprint_Tip", "The force is a dead blueprint, you need to begin repairs on it before you can play it", true), 200f));
			FtdUiDefs.CANNOT_PLAY = new UiDef("cannotPlay", new Guid("f48d8679-951a-4b25-aa6b-332ac3deadb2"));
			FtdUiDefs.RETREAT = new UiDef("retreat", new Guid("a8ae8fa1-eb05-4fa3-9d8a-4186a66798c4"), new ToolTip(_locFile.Get("UI_Retreat_Tip", "End the battle via the map battle interface", true), 200f));
			FtdUiDefs.BINOS = new UiDef("binos", new Guid("6a388121-f43e-479d-99cf-06ab59d5dd58"), new ToolTip(_locFile.Get("UI_Binos_Tip", "Focus the camera on this force", true), 200f));
			FtdUiDefs.WITHDRAW = new UiDef("withdraw", new Guid("a37b3dc7-5793-4d6d-bfe8-6aebdb93e65e"), new ToolTip(_locFile.Get("UI_Withdraw_Tip", "Withdraw these forces from the fight", true), 200f));
			// INCREASE_PRIORITY uses a ProTip rather than a ToolTip, so that it can hold text at
			// TOP and an image at MIDDLE.
			ProTip increasePriorityTip = new ProTip();
			increasePriorityTip.Add(Position.TOP, _locFile.Get("Tip_BattleSetupPhaseUse", "Increase this force to maximum priority. In the battle setup phase use the magic wand (shown below) to set the spawn order for all your ships really easily", true));
			// The image is the normal-state background texture of PrepGui's spawn-order setter
			// button style, passed with 128. If PrepGui.Get() returns null, or the style is
			// missing at this point, the member access throws, and every field after this line
			// stays unassigned.
			increasePriorityTip.Add(Position.MIDDLE, new ProTipSegment_Texture(PrepGui.Get().STYLE_SpawnOrderSetterButton.normal.background, 128));
			// The finished two-segment ProTip is handed to the UiDef as its tip, in place of the
			// ToolTip form used by the plain entries.
			FtdUiDefs.INCREASE_PRIORITY = new UiDef("increasePriority", new Guid("fd26340f-b7b1-4c06-8df8-60448bbdf1ff"), increasePriorityTip);
			FtdUiDefs.MAKE_FLAGSHIP = new UiDef("makeFlagship", new Guid("132804a8-8416-45c4-857f-83d20a33d9ea"), new ToolTip(_locFile.Get("UI_MakeFlagship_Tip", "Make this force the flagship of the fleet", true), 200f));
			FtdUiDefs.SUPPLY_Off = new UiDef("supply_off", new Guid("10524765-c3fb-4501-8c0c-df407099186c"), new ToolTip(_locFile.Get("Supply_Off_Tip", "Don't share materials/energy with any other force.", true), 200f));
			// Each supply-role tip starts as text. The Add overload used for the gif takes the
			// segment first and the Position second, the reverse order of the overload used at the
			// TOP and MIDDLE lines above.
			ProTip creatorTip = new ProTip();
			creatorTip.Add(_locFile.Get("Supply_Creator_Tip", "<<Creator>>: surplus resources are transferred to Cargo & User types (your procurement levels for the resources will be maintained).", true));
			// The gif segment is added only when Get.IsInGame is true. Outside the game, this tip
			// and the cargo, user and chain tips show text alone, and no GifReaderResources is
			// created.
			if(Get.IsInGame)
			{
				// GifReaderResources is given a resource path, one per supply role: Gifs/Creator,
				// Gifs/Supply, Gifs/User and Gifs/Chain.
				creatorTip.Add(new ProTipSegment_Gif(new GifReaderResources("Gifs/Creator")), Position.BOTTOM);
			}
			// The UiDef is created only after the optional gif has been added, so the tip it
			// receives already holds every segment.
			FtdUiDefs.SUPPLY_CREATOR = new UiDef("supply_creator", new Guid("40e503da-0a4c-4b3f-ac9f-6bd56ad9cb4a"), creatorTip);
			ProTip cargoTip = new ProTip();
			cargoTip.Add(_locFile.Get("Supply_Cargo_Tip", "<<Cargo>>: Creators will fill your resource storage. Your surplus will be given to User types (your procurement levels for resources will be maintained). You'll also keep Creators at their procurement level.", true));
			if(Get.IsInGame)
			{
				cargoTip.Add(new ProTipSegment_Gif(new GifReaderResources("Gifs/Supply")), Position.BOTTOM);
			}
			// The cargo entry's gif path is Gifs/Supply, unlike the other roles, whose paths match
			// their role names.
			FtdUiDefs.SUPPLY_CARGO = new UiDef("supply_cargo", new Guid("ecdac102-950b-4739-8c61-fe94e0dd6426"), cargoTip);
			ProTip userTip = new ProTip();
			userTip.Add(_locFile.Get("Supply_User_Tip", "<<User>>: Creator & Cargo vehicles will fill you up to your procurement levels and you'll equalize with other Users to ensure your resources are spread evenly. You'll keep Creators and Cargos at their procurement levels, if you have surplus.", true));
			if(Get.IsInGame)
			{
				userTip.Add(new ProTipSegment_Gif(new GifReaderResources("Gifs/User")), Position.BOTTOM);
			}
			FtdUiDefs.SUPPLY_USER = new UiDef("supply_user", new Guid("95c55012-1402-4e7d-8940-e363f10abb5f"), userTip);
			// The text's worked example uses index 0 for Creator A and Cargo A->B, 1 for Creator B
			// and Cargo B->C, and 2 for Creator C. The same tip is attached to all six index
			// buttons below.
			ProTip chainIndexTip = new ProTip();
			chainIndexTip.Add(_locFile.Get("Supply_ChainIndex_Tip", "Set supply chain index(Cargo and Creator only).Cargo units in a lower index than a Creator will only be filled to their procurement levels(not maximum capacity).Creators, if they have a high index than a Cargo unit will be filled to maximum by it, not just procurement.Use these levels if you need to set up a 'relay' of materials from output A ->B->C and so on. (\"Creator A\" and \"Cargo A->B\" should be index 0. \"Creator B\" and \"Cargo B->C\" should be index 1. \"Creator C\" should be index 2.)", true));
			if(Get.IsInGame)
			{
				chainIndexTip.Add(new ProTipSegment_Gif(new GifReaderResources("Gifs/Chain")), Position.BOTTOM);
			}
			// All six HIERARCHY entries receive the same chainIndexTip, so a change to its text or
			// gif shows on every index button. Only the icon names h0 to h5 and the Guids differ.
			FtdUiDefs.HIERARCHY_0 = new UiDef("h0", new Guid("567e038c-81f2-4289-a499-51d567cb438d"), chainIndexTip);
			FtdUiDefs.HIERARCHY_1 = new UiDef("h1", new Guid("4b3c2ea0-4d94-4253-ab6d-a1d54f92e8f2"), chainIndexTip);
			FtdUiDefs.HIERARCHY_2 = new UiDef("h2", new Guid("ede4c2a3-2fe1-4d0a-b0b0-8199b3613ae8"), chainIndexTip);
			FtdUiDefs.HIERARCHY_3 = new UiDef("h3", new Guid("fb6af1c1-48e1-490a-b9cc-f03dab924750"), chainIndexTip);
			FtdUiDefs.HIERARCHY_4 = new UiDef("h4", new Guid("b1e2f082-f4cf-456a-b2f4-f8a1a7d4d14a"), chainIndexTip);
			FtdUiDefs.HIERARCHY_5 = new UiDef("h5", new Guid("3c303209-a858-4f2a-b825-59d4d6fe33f1"), chainIndexTip);
			FtdUiDefs.EDIT_AI = new UiDef("ai_edit", new Guid("450812ad-8ac0-48a7-b0b5-601407c51787"), new ToolTip(_locFile.Get("UI_AIEdit_Tip", "Edit the AI Mainframes of selected crafts (up to four UIs will open at once)", true), 200f));
			// Per its text, RECYCLE_FORCE turns the force into a dead blueprint. KILL_FORCE
			// removes it completely, and both return all materials.
			FtdUiDefs.RECYCLE_FORCE = new UiDef("scrap", new Guid("5001aba7-3615-49e6-9e18-e45bc0313a03"), new ToolTip(_locFile.Get("UI_Scrap_Tip", "Scrap this force and return 100% of all materials- this will turn the force into a dead blueprint, not completely destroy it", true), 200f));
			FtdUiDefs.KILL_FORCE = new UiDef("killdesign", new Guid("fea38e46-8d20-46bf-bd6b-e0715c9d3f94"), new ToolTip(_locFile.Get("UI_KillDesign_Tip", "Scrap this force and return 100% of all materials. This will destroy the force completely.", true), 200f));
			// KILL_FORCE and KILL_FORCE_BLUEPRINT share an icon name and Guid, and differ only by
			// tooltip key: one is for a live force, the other for a blueprint.
			FtdUiDefs.KILL_FORCE_BLUEPRINT = new UiDef("killdesign", new Guid("fea38e46-8d20-46bf-bd6b-e0715c9d3f94"), new ToolTip(_locFile.Get("UI_KillDesign_Tip2", "Permanently destroy this blueprint", true), 200f));
			FtdUiDefs.DUPLICATE_FORCE = new UiDef("duplicate", new Guid("3aef4997-5045-48b2-909b-006a0b0c0713"), new ToolTip(_locFile.Get("UI_Duplicate_Tip", "Duplicate all selected to new dead blueprints for repairing", true), 200f));
			FtdUiDefs.RETROFIT = new UiDef("retrofit", new Guid("41ff9130-36d6-4e8e-88d4-26ab5dad92ce"), new ToolTip(_locFile.Get("UI_Retrofit_Tip", "Retrofit selected force", true), 200f));
			FtdUiDefs.RETROFIT_QUICK = new UiDef("retrofit_quick", new Guid("134cf254-d170-4211-9e09-472e7088abb5"), new ToolTip(_locFile.Get("UI_RetrofitQuick_Tip", "This utility will check for newer versions of your blueprints and allow you to automatically retrofit to the latest version. It'll prompt you first so you can always change your mind.", true), 200f));
			FtdUiDefs.BEGIN_REPAIRS = new UiDef("begin_repairs", new Guid("ce7ea853-96f0-459c-97b6-0453f688548f"), new ToolTip(_locFile.Get("UI_BeginRepairs_Tip", "Start repairs on selected vehicles. Needs repair bots or nearby (1km) repair tentacles.", true), 200f));
			FtdUiDefs.END_REPAIRS = new UiDef("end_repairs", new Guid("d22e66bc-a6b6-4f35-ba0c-825ae88d5643"), new ToolTip(_locFile.Get("UI_EndRepairs_Tip", "Stop repairs on selected vehicles", true), 200f));
			FtdUiDefs.FORCE_NAME = new UiDef("forcename", new Guid("2c719c4e-6e62-45bc-8f8c-c73da8b74383"), new ToolTip(_locFile.Get("UI_ForceName_Tip", "Rename the selected force", true), 200f));
			FtdUiDefs.FLEET_NAME = new UiDef("fleetname", new Guid("1727435b-927c-4e3f-a829-56381bbd416b"), new ToolTip(_locFile.Get("UI_FleetName_Tip", "Rename the selected fleet", true), 200f));
			// The BUY_FUEL and BUY_AMMO tooltips state a price of 10 units per 1 material. The
			// price is text only here.
			FtdUiDefs.BUY_FUEL = new UiDef("buyfuel", new Guid("3c338d6a-5419-4c7e-a2fd-a93cbeaa9b01"), new ToolTip(_locFile.Get("UI_BuyFuel_Tip", "Fill the fuel tanks of the selected force (10 fuel costs 1 material)", true), 200f));
			FtdUiDefs.BUY_AMMO = new UiDef("buyammo", new Guid("3ef4085c-52a4-4bd3-ae73-54268fd6ad69"), new ToolTip(_locFile.Get("UI_BuyAmmo_Tip", "Fill the ammo containers of the selected force (10 ammo costs 1 material)", true), 200f));
			FtdUiDefs.WARP_TO_FORCE = new UiDef("warp", new Guid("2ee5878b-3e19-426f-83fc-5620a0489d62"), new ToolTip(_locFile.Get("UI_Warp_Tip", "Teleport your avatar to this force", true), 200f));
			FtdUiDefs.PLAY_FORCE = new UiDef("vehicle_play", new Guid("9dee8b8a-b771-4848-9a03-29098e63d210"), new ToolTip(_locFile.Get("UI_VehiclePlay_Tip", "Play these out of play forces", true), 200f));
			FtdUiDefs.PULL_FORCE = new UiDef("pull", new Guid("825185f6-bbff-4175-93b2-1537cd7a21d6"), new ToolTip(_locFile.Get("UI_Pull_Tip", "Pull these Forces out of play", true), 200f));
			FtdUiDefs.MERGE_FORCES = new UiDef("together_ships", new Guid("0bac215b-b044-4425-b1a0-f3d154d99f5b"), new ToolTip(_locFile.Get("UI_TogetherShips_Tip", "Merge these forces together into a fleet", true), 200f));
			// This is the merge variant for selections that include a structure. It differs from
			// MERGE_FORCES in icon name, Guid and the added warning text.
			FtdUiDefs.MERGE_FORCES_WITH_STRUCTURES = new UiDef("together_both", new Guid("796309a6-33f2-4215-958c-1427952adab1"), new ToolTip(_locFile.Get("UI_TogetherBoth_Tip", "Merge these forces together into a fleet. Becareful as there is a structure in this selection and the fleet will not be able to move until the structure is removed from the fleet.", true), 200f));
			FtdUiDefs.SPLIT_FORCES = new UiDef("apart_ships", new Guid("f4180cbc-fb08-4807-a04f-5f55ff87d053"), new ToolTip(_locFile.Get("UI_ApartShips_Tip", "Split these forces each into a new fleet", true), 200f));
			FtdUiDefs.FORCE_WATER_MODE = new UiDef("travelmode_water", new Guid("1c39a8d3-d7b4-4538-b1d5-af16d53485b2"), new ToolTip(_locFile.Get("UI_WaterMode_Tip", "Designate this force as a sea vehicle. Fleets containing only sea vehicles will not go on land", true), 200f));
			FtdUiDefs.FORCE_ALLTERRAIN_MODE = new UiDef("travelmode_all_terrain", new Guid("01fcfc82-27fb-489a-a4a8-b9aa08ac68d7"), new ToolTip(_locFile.Get("UI_AllTerrainMode_Tip", "Designate this force as an all terrain vehicle. These can move on water and land- at a height of 0 meters above water and terrain.", true), 200f));
			FtdUiDefs.FORCE_LAND_MODE = new UiDef("travelmode_land", new Guid("ab8d7c44-7e07-42f6-ad0d-86b3828d682e"), new ToolTip(_locFile.Get("UI_LandMode_Tip", "Designate this force as a land vehicle. Fleets containing only land vehicles will not go into the sea", true), 200f));
			FtdUiDefs.FORCE_AIR_MODE = new UiDef("travelmode_air", new Guid("352bfffd-d11a-4dbf-a327-7d8d2b5268ce"), new ToolTip(_locFile.Get("UI_AirMode_Tip", "Designate this force as an air vehicle. These can travel anywhere that the terrain height is less than the vehicle's maximum altitude.", true), 200f));
			FtdUiDefs._firingIsOn = new UiDef("ai_on", new Guid("529d508e-f299-4991-9c97-358c0e4b2553"), new ToolTip(_locFile.Get("UI_WeaponsOn", "Activate the firing of weapons", true), 200f));
			FtdUiDefs._firingIsOff = new UiDef("ai_weapons_off", new Guid("1888165f-98fc-40ca-8c1a-be7f4e31fb88"), new ToolTip(_locFile.Get("UI_WeaponsOff_Tip", "Deactivate the firing of weapons", true), 200f));
			FtdUiDefs._movementOff = new UiDef("ai_off", new Guid("53303a84-3f45-4f02-a133-10df798327b7"), new ToolTip(_locFile.Get("UI_MovementOff", "Disable movement.", true), 200f));
			FtdUiDefs._movementPatrol = new UiDef("path", new Guid("e246a78a-eeab-4775-8b3e-63ed99759716"), new ToolTip(_locFile.Get("UI_PatrolMode_Tip", "Turn the AI Mainframes into patrol mode. In this mode they will follow patrol routes that you can set up.", true), 200f));
			FtdUiDefs._movementFleet = new UiDef("ai_fleet_move", new Guid("e1961c23-fb89-4f13-bbe9-3ccc91474eac"), new ToolTip(_locFile.Get("UI_FleetMoveMode_Tip", "Turn the AI Mainframes into fleet move mode. In this mode they will fall into their fleet formations.", true), 200f));
			FtdUiDefs._movementAuto = new UiDef("ai_combat", new Guid("ac41181d-7772-4fae-aea1-2480af494099"), new ToolTip(_locFile.Get("UI_CombatMode_Tip", "Turn the AI Mainframes into automatic behaviour mode. They will use the selected behaviour routines of the AI to engage opponents.", true), 200f));
			FtdUiDefs._dock = new UiDef("docking", new Guid("8e9e212e-1cc0-4d31-be64-506d9043df9e"), new ToolTip(_locFile.Get("UI_Docking_Tip", "Dock and undock your tractor beams", true), 200f));
			FtdUiDefs._salvage = new UiDef("sinkingShip", new Guid("7ae7447f-bb73-4a50-bfba-cfd995d2b8bc"), new ToolTip(_locFile.Get("UI_AttackingSalvage_Tip", "Activate the attacking of 'salvage' (vehicles with no AI).", true), 200f));
			FtdUiDefs._build = new UiDef("build", new Guid("04b01257-bcd4-4a98-9d8f-c278f9adab16"), new ToolTip(_locFile.Get("UI_BuildOnForce_Tip", "Build on this force", true), 200f));
			// The four resource ladders all run in the same order: empty, minimal, low, medium,
			// high, super high and full. Each icon name is the resource name followed by the
			// level, for example ammoLow and fuelLow.
			FtdUiDefs.AMMO_EMPTY = new UiDef("ammoEmpty", new Guid("cffe54a0-7f97-40bb-a095-61af449105ad"), new ToolTip(_locFile.Get("UI_AmmoEmpty_Tip", "Keep no ammo at all", true), 200f));
			FtdUiDefs.AMMO_MINIMUM = new UiDef("ammoMinimal", new Guid("b5670202-80b3-4a0f-99a8-399bd86c5bf2"), new ToolTip(_locFile.Get("UI_AmmoMinimal_Tip", "Keep very little ammo (20%)", true), 200f));
			FtdUiDefs.AMMO_LOW = new UiDef("ammoLow", new Guid("407cfd48-1859-45a2-8b1b-b46e4ae91a46"), new ToolTip(_locFile.Get("UI_AmmoLow_Tip", "Keep little ammo (30%)", true), 200f));
			FtdUiDefs.AMMO_MEDIUM = new UiDef("ammoMedium", new Guid("082dde47-a48f-479a-93da-a63c0c04af65"), new ToolTip(_locFile.Get("UI_AmmoMedium_Tip", "Keep normal levels of ammo (50%)", true), 200f));
			FtdUiDefs.AMMO_HIGH = new UiDef("ammoHigh", new Guid("721c5902-c9b8-45fa-b236-336d83fb02b8"), new ToolTip(_locFile.Get("UI_AmmoHigh_Tip", "Keep high levels of ammo (70%)", true), 200f));
			FtdUiDefs.AMMO_SUPERHIGH = new UiDef("ammoSuperHigh", new Guid("fd78e571-9ab0-4ccb-95b5-de09ba0585bb"), new ToolTip(_locFile.Get("UI_AmmoSuperHigh_Tip", "Keep super high levels of ammo (80%)", true), 200f));
			FtdUiDefs.AMMO_FULL = new UiDef("ammoFull", new Guid("6d2cfcd3-2bcd-4a37-9637-da4dc6d50339"), new ToolTip(_locFile.Get("UI_AmmoFull_Tip", "Keep full of ammo (100%)", true), 200f));
			FtdUiDefs.FUEL_EMPTY = new UiDef("fuelEmpty", new Guid("ef49df39-6b9c-4a57-9fc3-081ec2008016"), new ToolTip(_locFile.Get("UI_FuelEmpty_Tip", "Keep no fuel at all", true), 200f));
			FtdUiDefs.FUEL_MINIMUM = new UiDef("fuelMinimal", new Guid("3b2220e0-b37c-468b-9a8d-d0d2e279ed3e"), new ToolTip(_locFile.Get("UI_FuelMinimal_Tip", "Keep very little fuel (20%)", true), 200f));
			FtdUiDefs.FUEL_LOW = new UiDef("fuelLow", new Guid("da3898ba-d53d-4dfc-9628-93db57be0812"), new ToolTip(_locFile.Get("UI_FuelLow_Tip", "Keep little fuel (30%)", true), 200f));
			FtdUiDefs.FUEL_MEDIUM = new UiDef("fuelMedium", new Guid("8171a164-ee87-458b-9420-61182e143da7"), new ToolTip(_locFile.Get("UI_FuelMedium_Tip", "Keep normal levels of fuel (50%)", true), 200f));
			FtdUiDefs.FUEL_HIGH = new UiDef("fuelHigh", new Guid("475c47a4-1cf9-449b-97ff-a4a033ce7e47"), new ToolTip(_locFile.Get("UI_FuelHigh_Tip", "Keep high levels of fuel (70%)", true), 200f));
			FtdUiDefs.FUEL_SUPERHIGH = new UiDef("fuelSuperHigh", new Guid("c8d6149d-be8b-4b2b-84c6-1ef3d0ad6a00"), new ToolTip(_locFile.Get("UI_FuelSuperHigh_Tip", "Keep super high levels of fuel (80%)", true), 200f));
			FtdUiDefs.FUEL_FULL = new UiDef("fuelFull", new Guid("64a3b838-bbb0-4a49-a5c6-482202977830"), new ToolTip(_locFile.Get("UI_FuelFull_Tip", "Keep full of fuel (100%)", true), 200f));
			FtdUiDefs.ENERGY_EMPTY = new UiDef("energyEmpty", new Guid("80605cba-3c80-4457-bb23-0194cd4b8074"), new ToolTip(_locFile.Get("UI_EnergyEmpty_Tip", "Keep no energy at all", true), 200f));
			FtdUiDefs.ENERGY_MINIMUM = new UiDef("energyMinimal", new Guid("34571886-062e-42c3-a05a-13d5fd5651db"), new ToolTip(_locFile.Get("UI_EnergyMinimal_Tip", "Keep very little energy (20%)", true), 200f));
			FtdUiDefs.ENERGY_LOW = new UiDef("energyLow", new Guid("8e077171-0440-4ceb-8d69-c11ebc90bcd4"), new ToolTip(_locFile.Get("UI_EnergyLow_Tip", "Keep little energy (30%)", true), 200f));
			FtdUiDefs.ENERGY_MEDIUM = new UiDef("energyMedium", new Guid("61f042b9-1bd3-40f9-9d28-69a29fe38313"), new ToolTip(_locFile.Get("UI_EnergyMedium_Tip", "Keep normal levels of energy (50%)", true), 200f));
			FtdUiDefs.ENERGY_HIGH = new UiDef("energyHigh", new Guid("4a860905-7a03-4a4b-a062-575b2102eb7a"), new ToolTip(_locFile.Get("UI_EnergyHigh_Tip", "Keep high levels of energy (70%)", true), 200f));
			FtdUiDefs.ENERGY_SUPERHIGH = new UiDef("energySuperHigh", new Guid("019c05cc-83d2-4e0f-a511-fbcd65b13752"), new ToolTip(_locFile.Get("UI_EnergySuperHigh_Tip", "Keep super high levels of energy (80%)", true), 200f));
			FtdUiDefs.ENERGY_FULL = new UiDef("energyFull", new Guid("88d98a7e-f91f-4ea6-9651-3ba0133a5b63"), new ToolTip(_locFile.Get("UI_EnergyFull_Tip", "Keep full of energy (100%)", true), 200f));
			FtdUiDefs.MATERIAL_EMPTY = new UiDef("materialEmpty", new Guid("e5bdbd61-0a61-4f8d-ac3b-bb30b0314600"), new ToolTip(_locFile.Get("UI_MaterialEmpty_Tip", "Keep no material at all", true), 200f));
			FtdUiDefs.MATERIAL_MINIMUM = new UiDef("materialMinimal", new Guid("03284766-f7a5-41dd-9607-f87d63c1f490"), new ToolTip(_locFile.Get("UI_MaterialMinimal_Tip", "Keep very little material (20%)", true), 200f));
			FtdUiDefs.MATERIAL_LOW = new UiDef("materialLow", new Guid("766734e6-7a81-4027-aabb-b4b52a9355bc"), new ToolTip(_locFile.Get("UI_MaterialLow_Tip", "Keep little material (30%)", true), 200f));
			FtdUiDefs.MATERIAL_MEDIUM = new UiDef("materialMedium", new Guid("03106ff0-f2b9-46f6-a605-38387cdd6924"), new ToolTip(_locFile.Get("UI_MaterialMedium_Tip", "Keep normal levels of material (50%)", true), 200f));
			FtdUiDefs.MATERIAL_HIGH = new UiDef("materialHigh", new Guid("103fed13-dee2-48d3-b37b-d01304877015"), new ToolTip(_locFile.Get("UI_MaterialHigh_Tip", "Keep high levels of material (70%)", true), 200f));
			FtdUiDefs.MATERIAL_SUPERHIGH = new UiDef("materialSuperHigh", new Guid("d81c5ec7-922d-456c-a35e-2ddfcb483700"), new ToolTip(_locFile.Get("UI_MaterialSuperHigh_Tip", "Keep super high levels of material (80%)", true), 200f));
			FtdUiDefs.MATERIAL_FULL = new UiDef("materialFull", new Guid("bfed1af7-09ac-441e-9352-2c9346dcde2d"), new ToolTip(_locFile.Get("UI_MaterialFull_Tip", "Keep full of material (100%)", true), 200f));
			// The three fill-level buttons are built with one shared Guid. Their text asks for a
			// fill to 1%, 5% or 10%.
			FtdUiDefs.ONE_PERCENT = new UiDef("1pc", new Guid("0eb6afa6-7e2f-4d5c-9dd1-5834ba31e438"), new ToolTip(_locFile.Get("UI_OnePercent", "Fill to 1%", true), 200f));
			FtdUiDefs.FIVE_PERCENT = new UiDef("5pc", new Guid("0eb6afa6-7e2f-4d5c-9dd1-5834ba31e438"), new ToolTip(_locFile.Get("UI_FivePercent", "Fill to 5%", true), 200f));
			FtdUiDefs.TEN_PERCENT = new UiDef("10pc", new Guid("0eb6afa6-7e2f-4d5c-9dd1-5834ba31e438"), new ToolTip(_locFile.Get("UI_TenPercent", "Fill to 10%", true), 200f));
			// Set after construction on TEN_PERCENT alone. ONE_PERCENT and FIVE_PERCENT keep
			// whatever background UiDef starts with.
			FtdUiDefs.TEN_PERCENT.BackgroundType = UiBackground.EMPTY;
			// The key map module is fetched once and reused for every binding below, so no
			// definition created above this line gets a key binding from it. If GetModule yields
			// null, the first module.GetKeyDef call at INVENTORY throws a NullReferenceException,
			// and every field from INVENTORY on stays unassigned.
			FtdKeyMap module = ProfileManager.Instance.GetModule<FtdKeyMap>();
			FtdUiDefs.FLEETTRANSIT = new UiDef("supply_exchange", new Guid("cbbc8d37-a1ce-4472-b14f-e934fc96782f"), new ToolTip(_locFile.Get("UI_SupplyExchange_Tip", "Set the selected fleets to be supply fleets and set the fleets that they will take from and give to", true), 200f));
			FtdUiDefs.INVENTORY = new UiDef("inv", new Guid("8446d36e-c829-401a-908f-2fbbf6f9fc6f"), new ToolTip(_locFile.Get("UI_Inventory_Tip", "Open the inventory", true), 200f));
			// Only INVENTORY and SHRINK are bound with ButtonType.STANDARD. Every other key
			// binding in this method uses INSTANT.
			FtdUiDefs.INVENTORY.AddLeftClickKeyPress(module.GetKeyDef(KeyInputsFtd.INVENTORY), ButtonType.STANDARD);
			// The object initializer sets BackgroundType before the new object reaches the field,
			// so FREEZE never holds a definition without its FANCY background.
			FtdUiDefs.FREEZE = new UiDef("float", new Guid("a01a14c9-555f-47d9-b271-6d92372e9e1d"), new ToolTip(_locFile.Get("UI_Freeze_Tip", "Freeze the vehicle and float it up into the air to make it easier to build on it", true), 200f))
			{
				BackgroundType = UiBackground.FANCY
			};
			FtdUiDefs.SHRINK = new UiDef("shrink", new Guid("dddd3d89-0934-4854-94bb-079b01c0f486"), new ToolTip(_locFile.Get("UI_Shrink_Tip", "Shrink all the blocks so you can see through the vehicle with ease", true), 200f))
			{
				BackgroundType = UiBackground.FANCY
			};
			// SHRINK's binding comes from FtdKeyMap's SHRINK_VIEW entry. It is added after the
			// initializer, so the background is already set when the key is attached.
			FtdUiDefs.SHRINK.AddLeftClickKeyPress(module.GetKeyDef(KeyInputsFtd.SHRINK_VIEW), ButtonType.STANDARD);
			FtdUiDefs.SWAP = new UiDef("swap", new Guid("954efafd-f890-4e1b-afd6-8d1e9f73397c"), new ToolTip(_locFile.Get("UI_Swap_Tip", "Swap to any block you are hovering over", true), 200f));
			// SWAP and MIRROR, set just below, are bound to their mode keys with INSTANT, unlike
			// the STANDARD binding used for SHRINK.
			FtdUiDefs.SWAP.AddLeftClickKeyPress(module.GetKeyDef(KeyInputsFtd.SWAP_MODE), ButtonType.INSTANT);
			FtdUiDefs.MIRROR = new UiDef("mirrordEF", new Guid("582c17b5-9372-4247-933b-9b4568242c38"), new ToolTip(_locFile.Get("UI_Mirror_Tip", "Place a mirror line down. Right click will place toggle the mirror in the centre of the vehicle", true), 200f));
			FtdUiDefs.MIRROR.AddLeftClickKeyPress(module.GetKeyDef(KeyInputsFtd.MIRROR_MODE), ButtonType.INSTANT);
			// The view filters and detection overlays that follow are plain entries: no key
			// binding, no background change and no size change.
			FtdUiDefs.VIEW_NORMAL = new UiDef("stanardEye", new Guid("c403c4cc-ed2a-4041-a100-1a32151d5d24"), new ToolTip(_locFile.Get("UI_StandardEye_Tip", "View all blocks in their painted colors", true), 200f));
			FtdUiDefs.VIEW_DRAG = new UiDef("air", new Guid("52f4174e-7afb-4436-ad29-eccfd1de9393"), new ToolTip(_locFile.Get("UI_Drag_Tip", "View the drag of different components", true), 200f));
			FtdUiDefs.VIEW_MASS = new UiDef("scales", new Guid("a243302c-f2ea-4f82-b937-393ac3036009"), new ToolTip(_locFile.Get("UI_Mass_Tip", "View the mass of different components", true), 200f));
			FtdUiDefs.VIEW_IMPORTANT = new UiDef("pin", new Guid("6d2363fd-760c-4b3f-b4b6-a1803d1ede2c"), new ToolTip(_locFile.Get("UI_Important_Tip", "View only components marked as being important", true), 200f));
			FtdUiDefs.VIEW_NOSTRUCT = new UiDef("cogs", new Guid("ee0feae4-f36b-451e-b30d-b159aca123a2"), new ToolTip(_locFile.Get("UI_Structural_Tip", "Disable the view of structural (walls etc) blocks", true), 200f));
			FtdUiDefs.VIEW_SURFACE = new UiDef("surface", new Guid("09ebdd1b-ef37-4352-b601-73f905491fbf"), new ToolTip(_locFile.Get("UI_Surface_Tip", "View which blocks are in the left/right (red) top bottom (green) and front back (blue) surfaces. These blocks can be shielded by Ring Shields and contribute to detection cross sections.", true), 200f));
			FtdUiDefs.VIEW_COST = new UiDef("cost", new Guid("4b54ee6e-73bd-49f7-bfe6-1d4c398725e0"), new ToolTip(_locFile.Get("UI_Cost_Tip", "View the relative cost of blocks", true), 200f));
			FtdUiDefs.VIEW_MIMIC = new UiDef("mimic", new Guid("f43e5a75-00a7-4d92-929e-db9ca7f8086d"), new ToolTip(_locFile.Get("UI_Mimic_Tip", "Only view mimics", true), 200f));
			FtdUiDefs.DET_SONAR = new UiDef("sonar", new Guid("4696fe14-7ea9-4a17-a1e1-a26e46b0b8ba"), new ToolTip(_locFile.Get("UI_Sonar_Tip", "View the sonar detection range for the vehicle", true), 200f));
			FtdUiDefs.DET_PASSIVE_SONAR = new UiDef("passive_sonar", new Guid("b954386f-0813-4643-8784-5a2b2b6d7c5b"), new ToolTip(_locFile.Get("UI_Passive_Sonar_Tip", "View the passive sonar detection range for the vehicle", true), 200f));
			FtdUiDefs.DET_RADAR = new UiDef("radar", new Guid("8f892014-41eb-4ee4-a351-65c770e2f897"), new ToolTip(_locFile.Get("UI_Radar_Tip", "View the radar detection range for the vehicle", true), 200f));
			FtdUiDefs.DET_PASSIVE_RADAR = new UiDef("passive_radar", new Guid("b954386f-0813-4643-8784-5a2b2b6d7c5b"), new ToolTip(_locFile.Get("UI_Passive_Radar_Tip", "View the passive radar detection range for the vehicle", true), 200f));
			FtdUiDefs.DET_WIRELESS = new UiDef("wireless", new Guid("4e52abde-6419-4cd0-8c64-d2093f5600c7"), new ToolTip(_locFile.Get("UI_Wireless_Tip", "View the wireless detection range for the vehicle", true), 200f));
			FtdUiDefs.DET_IR = new UiDef("heat", new Guid("353e0029-318c-4f8b-b047-829da91c1421"), new ToolTip(_locFile.Get("UI_IR_Tip", "View the Infrared (IR) detection range for the vehicle", true), 200f));
			FtdUiDefs.DET_VISIBLE = new UiDef("camera", new Guid("ef38a3c1-69d3-427e-b3bc-cfebc0d5ed3b"), new ToolTip(_locFile.Get("UI_Visual_Tip", "View the visible detection range for the vehicle", true), 200f));
			// MAIN_HULL sets BackgroundType, Height and Width in one initializer. It is the only
			// definition whose size is set here, at 0.6f in each dimension.
			FtdUiDefs.MAIN_HULL = new UiDef("mainhull", new Guid("0da4880d-37da-4242-95ec-effb232c0f36"), new ToolTip(_locFile.Get("UI_BuildOnMainHull_Tip", "Build on the main hull", true), 200f))
			{
				BackgroundType = UiBackground.FANCY,
				Height = 0.6f,
				Width = 0.6f
			};
			FtdUiDefs.AI = new UiDef("ai", new Guid("01490183-a574-421a-971f-6e84cbeb8053"), new ToolTip(_locFile.Get("UI_AI_Tip", "Edit this AI mainframe", true), 200f))
			{
				BackgroundType = UiBackground.FANCY
			};
			// The tooltip describes separate left-click and right-click actions, but no key
			// binding is attached in this method for either.
			FtdUiDefs.ANNOTATIONS = new UiDef("annotations", new Guid("1804f0f5-ba9a-4ceb-a6c5-a763942bf2d8"), new ToolTip(_locFile.Get("UI_Annotations_Tip", "<<Left click>> to toggle the display of annotations for this vehicle (for this play session only). <<Right click>> to add a new annotation at the position of the build marker.", true), 200f));
			FtdUiDefs.Repairs = new UiDef("repairs", new Guid("4a388779-cf34-4a2b-82c0-bfc82c6be70c"), new ToolTip(_locFile.Get("UI_Repairs_Tip", "Enable and disable repairs", true), 200f));
			// Repairs and Build, just below, take their keys from FtdKeyMap, so a player's
			// rebinding in the profile reaches them through GetKeyDef.
			FtdUiDefs.Repairs.AddLeftClickKeyPress(module.GetKeyDef(KeyInputsFtd.REPAIRS), ButtonType.INSTANT);
			FtdUiDefs.Build = new UiDef("build", new Guid("82b73809-460b-42cf-a01a-f961b403b28e"), new ToolTip(_locFile.Get("UI_Build_Tip", "Enter build mode", true), 200f));
			FtdUiDefs.Build.AddLeftClickKeyPress(module.GetKeyDef(KeyInputsFtd.BUILD), ButtonType.INSTANT);
			FtdUiDefs.MissionInfo = new UiDef("mission", new Guid("38119b0f-329b-4286-89cc-3b681b6e464d"), new ToolTip(_locFile.Get("UI_Mission_Tip", "View information about the mission", true), 200f));
			// MissionInfo is given a fixed KeyDef of F1 with no modifier rather than an entry from
			// the key map, so profile rebinding does not change it. DiplomacyInfo, next, is given
			// the same fixed F1 KeyDef.
			FtdUiDefs.MissionInfo.AddLeftClickKeyPress(new KeyDef(KeyCode.F1, KeyMod.NONE), ButtonType.INSTANT);
			FtdUiDefs.DiplomacyInfo = new UiDef("diplomacy", new Guid("b00c15d7-b199-4416-9e37-9050ae3a90ef"), new ToolTip(_locFile.Get("UI_Diplomacy_Tip", "View information about the factions, and declare war.", true), 200f));
			FtdUiDefs.DiplomacyInfo.AddLeftClickKeyPress(new KeyDef(KeyCode.F1, KeyMod.NONE), ButtonType.INSTANT);
			FtdUiDefs.Pause = new UiDef("pause", new Guid("4d1d1052-a785-469b-ada9-406b43fcdfde"), new ToolTip(_locFile.Get("UI_Pause_Tip", "Pause the game", true), 200f));
			// Only Pause gets the PAUSE_GAME binding. Pause_NoKey, built next, reuses its Guid and
			// tooltip key without any key.
			FtdUiDefs.Pause.AddLeftClickKeyPress(module.GetKeyDef(KeyInputsFtd.PAUSE_GAME), ButtonType.INSTANT);
			FtdUiDefs.Pause_NoKey = new UiDef("pausez", new Guid("4d1d1052-a785-469b-ada9-406b43fcdfde"), new ToolTip(_locFile.Get("UI_Pause_Tip", "Pause the game", true), 200f));
			FtdUiDefs.COMMODITIES = new UiDef("commodities", new Guid("399b4c87-d315-44d5-9069-ad7e73e57f41"), new ToolTip(_locFile.Get("UI_Commodities_Tip", "Show resource (material and energy) bars", true), 200f));
			// COMMODITIES is bound to the NUMBERS key from FtdKeyMap with INSTANT.
			FtdUiDefs.COMMODITIES.AddLeftClickKeyPress(module.GetKeyDef(KeyInputsFtd.NUMBERS), ButtonType.INSTANT);
			// DetectionLines has no key binding. Per its text, it shows targeting accuracy between
			// vehicles.
			FtdUiDefs.DetectionLines = new UiDef("detectionLines", new Guid("6c887739-1aec-4ae7-a061-148ca435bef2"), new ToolTip(_locFile.Get("UI_DetectionLines_Tip", "Enable the viewing of detection lines. This shows the accuracy of targetting between each vehicle.", true), 200f));
			// This is the last assignment, so every field is set once the method returns normally.
			// COMMODITIES_MAP reuses COMMODITIES' icon name and Guid with its own tooltip key and
			// no key binding.
			FtdUiDefs.COMMODITIES_MAP = new UiDef("commodities", new Guid("399b4c87-d315-44d5-9069-ad7e73e57f41"), new ToolTip(_locFile.Get("UI_ResourcesView_Tip", "Activate resources view (extra options and resource bars)", true), 200f));
		}
	}
}
