/*
 * Builds the editor screen for one faction design and binds each widget to the DesignEditor held
 * in _focus. The constructor fills every drop-down menu once, and the corporation menu takes its
 * entries from the faction's corporations at that moment. Build then calls the section helpers in
 * turn, and each helper creates its own segments. Widgets read the design through getter lambdas
 * and write back through setter lambdas or DesignEditor methods. Many segments and controls show
 * only while a condition on the design holds, such as its campaign spawn option or file source,
 * and choosing a spawn routine rebuilds the screen so the argument sliders match it.
 */
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Maps.Editors.Factions
{
	using System;
	using Assets.Scripts.Gui;
	using Assets.Scripts.Persistence;
	using SeltaVel.Core.Help;
	using SeltaVel.Core.Id;
	using SeltaVel.Core.Serialisation.Parameters.Prototypes;
	using SeltaVel.Core.Timing;
	using SeltaVel.Core.UiSounds;
	using SeltaVel.Effects.MusicManagers;
	using SeltaVel.Ftd.Constructs.Modules.Main.Scuttling;
	using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
	using SeltaVel.Ftd.Planets;
	using SeltaVel.Ftd.Planets.Factions.Designs;
	using SeltaVel.Localisation;
	using SeltaVel.Localisation.Runtime.FileManagers.Files;
	using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;
	using SeltaVel.Ui.Consoles;
	using SeltaVel.Ui.Consoles.Getters;
	using SeltaVel.Ui.Consoles.Interpretters.Simple;
	using SeltaVel.Ui.Consoles.Interpretters.Subjective;
	using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
	using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
	using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
	using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
	using SeltaVel.Ui.Consoles.Segments;
	using SeltaVel.Ui.Layouts.DropDowns;
	using SeltaVel.Ui.Special.PopUps;
	using SeltaVel.Ui.Tips;
	using UnityEngine;
	using static SeltaVel.Core.Help.Rounding;
	using ToolTip = SeltaVel.Ui.Tips.ToolTip;

	/// <summary>
	/// Every builder below uses the inherited _focus as the subject of its widgets, so each edit
	/// lands on _focus.Design or goes through a DesignEditor method.
	/// </summary>
	public class DesignTab : SuperScreen<DesignEditor>
	{
		/// <summary>
		/// All instances share this file, and every label and tooltip on the screen is looked up in
		/// it by key, with each call also passing a default text.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Maps_DesignEditor_Tab");

		/// <summary>
		/// The blueprint type, file source and visibility menus are readonly. The menus declared
		/// below them are also assigned only in the constructor.
		/// </summary>
		private readonly DropDownMenuAlt<enumBlueprintType> DDM_BlueprintType;
		private readonly DropDownMenuAlt<FactionDesignFileSource> DDM_FileSource;
		private readonly DropDownMenuAlt<FactionDesignVisibility> DDM_DesignVisibility;
		private DropDownMenuAlt<FactionDesignMainMenuSpawn> DDM_DesignMainMenuSpawn = null;
		private DropDownMenuAlt<CampaignSpawnOptions> DDM_CampaignSpawnOptions = null;
		private DropDownMenuAlt<ForceTravelRestrictions> DDM_TravelRestrictions = null;
		/// <summary>
		/// Its items come from the faction's corporation list at construction, so a corporation
		/// added later is not in this instance's menu.
		/// </summary>
		private DropDownMenuAlt<FactionObjectId> DDM_CorporationSelection = null;
		/// <summary>
		/// The spawn routine menu drives SpawnSettings, where the chosen value decides which
		/// argument sliders exist and what ranges they have.
		/// </summary>
		private DropDownMenuAlt<SpawnDelgate> DDM_DesignSpawnEnum = null;

		/// <summary>
		/// Creates every menu once per tab instance. The builder methods only pass these menu
		/// objects to new DropDown widgets and never change their items.
		/// </summary>
		public DesignTab(ConsoleWindow window, DesignEditor focus) : base(window, focus)
		{
			// Each item pairs a name and tooltip with an ObjectForAction value, which the
			// drop-down compares with, and writes to, the design's current value.
			DDM_DesignSpawnEnum = new DropDownMenuAlt<SpawnDelgate>();
			DDM_DesignSpawnEnum.SetItems
			(
				new DropDownMenuAltItem<SpawnDelgate>
				{
					Name = _locFile.Get("DropDown_SimpleSeaSpawn", "Simple sea spawn"),
					ToolTip = _locFile.Get("DropDown_SimpleSeaSpawn_Tip", "The spawning routine for a sea surface vehicle"),
					ObjectForAction = SpawnDelgate.GenericSea
				},
				new DropDownMenuAltItem<SpawnDelgate>
				{
					Name = _locFile.Get("DropDown_AirSpawn", "Air spawn with specified altitude"),
					ToolTip = _locFile.Get("DropDown_AirSpawn_Tip", "The spawning routine for an air vehicle. The first argument is the rough altitude bracket."),
					ObjectForAction = SpawnDelgate.GenericAirWithAltitudeOffset
				},
				new DropDownMenuAltItem<SpawnDelgate>
				{
					Name = _locFile.Get("DropDown_CentredInFleet", "Centred in fleet, with specific altitude."),
					ToolTip = _locFile.Get("DropDown_CentredInFleet_Tip", "The force will be spawned in the centre of the fleet. The first parameter is the altitude."),
					ObjectForAction = SpawnDelgate.CentredWithAltitude
				}
			);
			// Maps each vehicle category offered to an enumBlueprintType value. DropDowns compares
			// the choice with Design.BlueprintType and writes it there.
			DDM_BlueprintType = new DropDownMenuAlt<enumBlueprintType>();
			DDM_BlueprintType.SetItems
			(
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Ship", "Ship"),
					ToolTip = _locFile.Get("DropDown_Ship_Tip", "Assign this design to be a ship"),
					ObjectForAction = enumBlueprintType.ship
				},
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Plane", "Plane"),
					ToolTip = _locFile.Get("DropDown_Plane_Tip", "Assign this design to be a plane"),
					ObjectForAction = enumBlueprintType.aircraft
				},
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Ballooncraft", "Ballooncraft"),
					ToolTip = _locFile.Get("DropDown_Ballooncraft_Tip", "Assign this design to be a ballooncraft"),
					ObjectForAction = enumBlueprintType.ballooncraft
				},
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Thrustercraft", "Thrustercraft"),
					ToolTip = _locFile.Get("DropDown_Thrustercraft_Tip", "Assign this design to be a thrustercraft"),
					ObjectForAction = enumBlueprintType.thrustercraft
				},
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Helicopter", "Helicopter"),
					ToolTip = _locFile.Get("DropDown_Helicopter_Tip", "Assign this design to be a helicopter"),
					ObjectForAction = enumBlueprintType.helicopter
				},
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Spacecraft", "Spacecraft"),
					ToolTip = _locFile.Get("DropDown_Spacecraft_Tip", "Assign this design to be a spacecraft"),
					ObjectForAction = enumBlueprintType.spacecraft
				},
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Submarine", "Submarine"),
					ToolTip = _locFile.Get("DropDown_Submarine_Tip", "Assign this design to be a submarine"),
					ObjectForAction = enumBlueprintType.submarine
				},
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Installation", "Installation"),
					ToolTip = _locFile.Get("DropDown_Installation_Tip", "Assign this design to be an installation (structure, fortress)"),
					ObjectForAction = enumBlueprintType.installation
				},
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Drone/Target", "Drone / Target"),
					ToolTip = _locFile.Get("DropDown_Drone/Target_Tip", "For target drones"),
					ObjectForAction = enumBlueprintType.droneTarget
				},
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Building", "Building"),
					ToolTip = _locFile.Get("DropDown_Building_Tip", "For structures / scenary"),
					ObjectForAction = enumBlueprintType.building
				},
				new DropDownMenuAltItem<enumBlueprintType>
				{
					Name = _locFile.Get("DropDown_Tanks", "Tanks"),
					ToolTip = _locFile.Get("DropDown_Tanks_Tip", "For land vehicles"),
					ObjectForAction = enumBlueprintType.tanks
				}
			);
			// The chosen source decides which browse button FileSourceSelection shows and whether
			// its workshop segment is visible.
			DDM_FileSource = new DropDownMenuAlt<FactionDesignFileSource>();
			DDM_FileSource.SetItems
			(
				new DropDownMenuAltItem<FactionDesignFileSource>
				{
					Name = _locFile.Get("DropDown_BuiltInBlueprint", "Built in blueprint"),
					ToolTip = _locFile.Get("DropDown_BuiltInBlueprint_Tip", "Just type the name of a blueprint you know exists in the game."),
					ObjectForAction = FactionDesignFileSource.BuiltIn
				},
				new DropDownMenuAltItem<FactionDesignFileSource>
				{
					Name = _locFile.Get("DropDown_PlayerFolderBlueprint", "Player folder blueprint"),
					ToolTip = _locFile.Get("DropDown_PlayerFolderBlueprint_Tip", "Type the relative path such as \"MyFolder/MyFile\". It would be good to put all campaign blueprints in their own folder."),
					ObjectForAction = FactionDesignFileSource.PlayerFolder
				},
				new DropDownMenuAltItem<FactionDesignFileSource>
				{
					Name = _locFile.Get("DropDown_SteamWorkshop", "Steam workshop"),
					ToolTip = "Type the relative path such as \"MyFolder/MyFile\". It would be good to put all campaign blueprints in their own folder. FtD will get the blueprint from the workshop and download it to that location. The workshop identifier is the file Id ( so for the workshop item \"http://steamcommunity.com/sharedfiles/filedetails/?id=406158367\" it would be 406158367",
					ObjectForAction = FactionDesignFileSource.SteamWorkshop
				},
				new DropDownMenuAltItem<FactionDesignFileSource>
				{
					Name = _locFile.Get("DropDown_Transfered", "Transfered with planet"),
					ToolTip = _locFile.Get("DropDown_Transfered_Tip", "Design will be packaged up and send with the planet to the Steam Workshop for planets. It will then be installed into the constructables folder in a folder whose name is the GUID (unique identifier) of the planet."),
					ObjectForAction = FactionDesignFileSource.TransferedWithPlanet
				}
			);
			// Offers only two states, AlwaysVisible and Secret, and the choice is written to
			// Design.Visibility.
			DDM_DesignVisibility = new DropDownMenuAlt<FactionDesignVisibility>();
			DDM_DesignVisibility.SetItems
			(
				new DropDownMenuAltItem<FactionDesignVisibility>
				{
					Name = _locFile.Get("DropDown_Visible", "Visible"),
					ToolTip = _locFile.Get("DropDown_Visible_Tip", "Always visible for browsing in the enemy spawn menu in creative mode.."),
					ObjectForAction = FactionDesignVisibility.AlwaysVisible
				},
				new DropDownMenuAltItem<FactionDesignVisibility>()
				{
					Name = _locFile.Get("DropDown_Secret", "Secret"),
					ToolTip = _locFile.Get("DropDown_Secret_Tip", "Always hidden in the enemy spawn menu in creative mode"),
					ObjectForAction = FactionDesignVisibility.Secret
				}
			);
			// Only Off and All are offered. Off hides both campaign segments, and All is the one
			// value that shows the spawning settings segment.
			DDM_CampaignSpawnOptions = new DropDownMenuAlt<CampaignSpawnOptions>();
			DDM_CampaignSpawnOptions.SetItems
			(
				new DropDownMenuAltItem<CampaignSpawnOptions>
				{
					Name = _locFile.Get("DropDown_NoAiBuilding", "Off- no AI building of this in campaign."),
					ToolTip = _locFile.Get("DropDown_NoAiBuilding_Tip", "Don't allow the AI factions to build this in campaign"),
					ObjectForAction = CampaignSpawnOptions.Off
				},
				new DropDownMenuAltItem<CampaignSpawnOptions>()
				{
					Name = _locFile.Get("DropDown_AllowBuilding", "All- allow building for any purpose"),
					ToolTip = _locFile.Get("DropDown_AllowBuilding_Tip", "allow the AI to build this design for any purpose in campaign"),
					ObjectForAction = CampaignSpawnOptions.All
				}
			);
			// Written to Design.MainMenuSpawnOptions by the drop-down built in DropDowns.
			DDM_DesignMainMenuSpawn = new DropDownMenuAlt<FactionDesignMainMenuSpawn>();
			DDM_DesignMainMenuSpawn.SetItems
			(
				new DropDownMenuAltItem<FactionDesignMainMenuSpawn>
				{
					Name = _locFile.Get("DropDown_MainMenu", "Spawns on main menu"),
					ToolTip = _locFile.Get("DropDown_MainMenu_Tip", "Allow spawning of this vehicle on the main menu (if it is <3000 blocks, a vehicle and has one or more generic fleet subscriptions)"),
					ObjectForAction = FactionDesignMainMenuSpawn.CanSpawn
				},
				new DropDownMenuAltItem<FactionDesignMainMenuSpawn>()
				{
					Name = _locFile.Get("DropDown_NotOnMainMenu", "Never spawns on main menu"),
					ToolTip = _locFile.Get("DropDown_NotOnMainMenu_Tip", "Never spawns on the main menu."),
					ObjectForAction = FactionDesignMainMenuSpawn.CannotSpawn
				}
			);
			// The current choice is matched against Design.ZENLELIX.TravelRestrictions, and a new
			// choice is applied through DesignEditor.SetTravelMode.
			DDM_TravelRestrictions = new DropDownMenuAlt<ForceTravelRestrictions>();

			DDM_TravelRestrictions.SetItems
			(
				new DropDownMenuAltItem<ForceTravelRestrictions>
				{
					Name = _locFile.Get("DropDown_AirTravelMode", "Air travel mode (default)"),
					ToolTip = _locFile.Get("DropDown_AirTravelMode_Tip", "Can move over water and over land that is lower than the force's maximum altitude parameter"),
					ObjectForAction = ForceTravelRestrictions.Air
				},
				new DropDownMenuAltItem<ForceTravelRestrictions>
				{
					Name = _locFile.Get("DropDown_WaterTravelMode", "Water travel mode"),
					ToolTip = _locFile.Get("DropDown_WaterTravelMode_Tip", "Fleets with entirely water mode forces will not pathfind onto land. Maximum altitude is treated as 0"),
					ObjectForAction = ForceTravelRestrictions.Water
				},
				new DropDownMenuAltItem<ForceTravelRestrictions>
				{
					Name = _locFile.Get("DropDown_LandTravelMode", "Land travel mode"),
					ToolTip = _locFile.Get("DropDown_LandTravelMode_Tip", "Fleets with entirely land mode forces will not pathfind onto water. Maximum altitude is treated as 0 above terrain altitude"),
					ObjectForAction = ForceTravelRestrictions.Land
				},
				new DropDownMenuAltItem<ForceTravelRestrictions>
				{
					Name = _locFile.Get("DropDown_AllTerrainTravelMode", "All terrain travel mode"),
					ToolTip = _locFile.Get("DropDown_AllTerrainTravelMode_Tip", "All terrain travel mode allows travel at 0meters height above ground over all water and land surfaces"),
					ObjectForAction = ForceTravelRestrictions.AllTerrain
				}
			);
			// Slot 0 always holds the NoLinkage entry, and one entry per corporation follows it.
			DDM_CorporationSelection = new DropDownMenuAlt<FactionObjectId>();

			// The array is sized Count + 1 to leave room for the "No corporation" entry. With no
			// corporations it holds only that one item.
			var corporationItems = new DropDownMenuAltItem<FactionObjectId>[_focus.Faction.Corporations.Corporations.Count + 1];

			corporationItems[0] = new DropDownMenuAltItem<FactionObjectId>
			{
				Name = _locFile.Get("DropDown_NoCorporation", "No corporation"),
				ToolTip = _locFile.Get("DropDown_NoCorporation_Tip", "This vehicle is not created by a corporation"),
				ObjectForAction = FactionObjectId.NoLinkage
			};

			// Corporation i goes into slot i + 1. For example, with two corporations, slots 1 and
			// 2 hold them and slot 0 stays NoLinkage. Each item's value is the corporation Id,
			// which the drop-down compares with Design.CorporationID.
			for (var i = 0; i < _focus.Faction.Corporations.Corporations.Count; i++)
			{
				var corporation = _focus.Faction.Corporations.Corporations[i];

				corporationItems[i + 1] = new DropDownMenuAltItem<FactionObjectId>
				{
					Name = corporation.Name.ToString(),
					ToolTip = corporation.Description.ToString(),
					ObjectForAction = corporation.Id
				};
			}

			DDM_CorporationSelection.SetItems(corporationItems);
		}

		/// <summary>
		/// Runs the base build first and then each section builder in sequence. Every builder
		/// creates its own segments, so moving a call changes when that section's segments are
		/// created relative to the others.
		/// </summary>
		public override void Build()
		{
			base.Build();

			Naming();
			SkupperingSettings();

			DropDowns();
			OutOfPlayStuff();

			CampaignSpawnSettings();
			AdventureStuff();

			Firepower();
			Stats();
			FileSourceSelection();
			GenericFleetShit();
			SpawnSettings();
			TheButtons();
		}

		/// <summary>
		/// Adds three buttons for the design's scuttling settings. Edit, copy and paste each go
		/// through a DesignEditor method instead of touching the design directly.
		/// </summary>
		private void SkupperingSettings()
		{
			var segment = CreateTableSegment(3, 3);
			segment.SqueezeTable = false;
			segment.BackgroundStyleWhereApplicable = SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			segment.NameWhereApplicable = _locFile.Get("Segment_Scuttling", "Scuttling settings");
			segment.SpaceBelow = 30f;
			// The tooltip describes the edit as spawning the vehicle and re-saving it when the
			// scuttling UI closes. That sequence is handled inside EditScuttling.
			segment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus, _locFile.Get("Button_EditScuttleSettings", "Edit scuttle settings"), new ToolTip(_locFile.Get("Button_EditScuttleSettings_Tip", "Spawn the vehicle and automatically open it's Scuttling UI. When you close the UI the vehicle will be re-saved and unspawned"),200), I =>
			{
				I.EditScuttling();
			}));

			segment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus, _locFile.Get("Button_CopyScuttleSettings", "Copy scuttle settings"), new ToolTip(_locFile.Get("Button_CopyScuttleSettings_Tip", "The vehicle will be automatically spawned, the Scuttling settings will be copied to clipboard and then the vehicle will be unspawned."),200), I =>
			{
				I.CopyScuttling();
			}));

			// The click checks that CopyPaster holds ScuttlingData and otherwise only plays the
			// failure sound. When data is ready, the enumerator returned by PasteScuttling is
			// handed to CoroutineLaunch to run.
			var pasteScuttlingButton = segment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus, _locFile.Get("Button_PasteScuttleSettings", "Paste scuttle settings"), new ToolTip(_locFile.Get("Button_PasteScuttleSettings_Tip", "The vehicle will be automatically spawned, your copied Scuttling settings pasted in. After 2 seconds the design will be saved and then unspawned."),200), I =>
			{
				if(CopyPaster.ReadyToPaste(typeof(ScuttlingData)))
					CoroutineLaunch.StartThisCoroutine( I.PasteScuttling());
				else
					SeltaVel.Core.UiSounds.GUISoundManager.GetSingleton().PlayFailure();
			}));

			// Uses the same ReadyToPaste test as the click handler, so the faded look and the
			// refused click always agree.
			pasteScuttlingButton.FadeOut = M.m<DesignEditor>(I => !CopyPaster.ReadyToPaste(typeof(ScuttlingData)));
		}

		/// <summary>
		/// Builds two segments about the design's engines and power outside play, all bound to
		/// Design.ZENLELIX. The first holds priority drop-downs and battery charge bars, each shown
		/// only while its matching figure is above zero. The second holds the speed setting and
		/// read-only descriptions.
		/// </summary>
		private void OutOfPlayStuff()
		{
			var segment = CreateTableSegment(3,10);
			segment.SqueezeTable = false;
			segment.BackgroundStyleWhereApplicable = SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			segment.NameWhereApplicable = _locFile.Get("Segment_OutOfPlay", "Out of play settings");

			// Each widget tests its own figure. For example, a design with EnginePower 0 and
			// SteamPower 50 shows the steam priority drop-down and steam bar but not the fuel
			// ones.
			segment.AddInterpretter(ProcessEngineUiHelp.GetDropDownFuelEnginePriorityWidget(_focus.Design.ZENLELIX)).SetConditionalDisplayFunction(() => _focus.Design.ZENLELIX.EnginePower > 0);
			segment.AddInterpretter(ProcessEngineUiHelp.GetDropDownSteamEnginePriorityWidget(_focus.Design.ZENLELIX)).SetConditionalDisplayFunction(() => _focus.Design.ZENLELIX.SteamPower > 0);
			segment.AddInterpretter(ProcessEngineUiHelp.GetDropDownElectricEnginePriorityWidget(_focus.Design.ZENLELIX)).SetConditionalDisplayFunction(() => _focus.Design.ZENLELIX.ElectricPower > 0);

			segment.AddInterpretter(ProcessEngineUiHelp.GetBarForFuelEngineBatteryCharge(_focus.Design.ZENLELIX)).SetConditionalDisplayFunction(() => _focus.Design.ZENLELIX.EnginePower > 0);
			segment.AddInterpretter(ProcessEngineUiHelp.GetBarForSteamEngineBatteryCharge(_focus.Design.ZENLELIX)).SetConditionalDisplayFunction(() => _focus.Design.ZENLELIX.SteamPower > 0);
			// The turbine bar depends on SteamTurbinePower, and the CJE bar depends on
			// CjeGeneratorEnergyOutput, rather than on the steam or electric power figures used
			// above.
			segment.AddInterpretter(ProcessEngineUiHelp.GetBarForTurbineBatteryCharge(_focus.Design.ZENLELIX)).SetConditionalDisplayFunction(() => _focus.Design.ZENLELIX.SteamTurbinePower > 0);
			segment.AddInterpretter(ProcessEngineUiHelp.GetBarForCjeGeneratorBatteryCharge(_focus.Design.ZENLELIX)).SetConditionalDisplayFunction(() => _focus.Design.ZENLELIX.CjeGeneratorEnergyOutput > 0);

			// Reassigning segment starts a second table segment, and every widget added after this
			// point goes into it rather than the first.
			segment = CreateTableSegment(2, 10);
			segment.SqueezeTable = false;
			segment.BackgroundStyleWhereApplicable = SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			segment.NameWhereApplicable = _locFile.Get("Segment_OutOfPlayContinued", "...continued");
			segment.SpaceBelow = 30f;

			segment.AddInterpretter(ProcessEngineUiHelp.GetSpeedSettingWidget(_focus.Design.ZENLELIX));
			// These displays take ZENLELIX as their subject and pass null as the second argument
			// to each description helper. The harvesting line also passes 1.
			segment.AddInterpretter(SubjectiveDisplay<ConstructableSpecialInfo>.Quick(_focus.Design.ZENLELIX, M.m<ConstructableSpecialInfo>(I => ProcessEngineUiHelp.FuelEngineDescription(I, null))));
			segment.AddInterpretter(SubjectiveDisplay<ConstructableSpecialInfo>.Quick(_focus.Design.ZENLELIX, M.m<ConstructableSpecialInfo>(I => ProcessEngineUiHelp.SteamEngineDescription(I, null))));
			segment.AddInterpretter(SubjectiveDisplay<ConstructableSpecialInfo>.Quick(_focus.Design.ZENLELIX, M.m<ConstructableSpecialInfo>(I => ProcessEngineUiHelp.ElectricEngineDescription(I, null))));
			segment.AddInterpretter(SubjectiveDisplay<ConstructableSpecialInfo>.Quick(_focus.Design.ZENLELIX, M.m<ConstructableSpecialInfo>(I => ProcessEngineUiHelp.CjeGeneratorEngineDescription(I, null))));
			segment.AddInterpretter(SubjectiveDisplay<ConstructableSpecialInfo>.Quick(_focus.Design.ZENLELIX, M.m<ConstructableSpecialInfo>(I => ProcessEngineUiHelp.MovementCosts(I, null))));
			segment.AddInterpretter(SubjectiveDisplay<ConstructableSpecialInfo>.Quick(_focus.Design.ZENLELIX, M.m<ConstructableSpecialInfo>(I => ProcessEngineUiHelp.RtgGenerationDescription(I, null))));
			segment.AddInterpretter(SubjectiveDisplay<ConstructableSpecialInfo>.Quick(_focus.Design.ZENLELIX, M.m<ConstructableSpecialInfo>(I => ProcessEngineUiHelp.FuelGenerationDescription(I, null))));
			segment.AddInterpretter(SubjectiveDisplay<ConstructableSpecialInfo>.Quick(_focus.Design.ZENLELIX, M.m<ConstructableSpecialInfo>(I => ProcessEngineUiHelp.TurbinePowerDescription(I, null))));
			segment.AddInterpretter(SubjectiveDisplay<ConstructableSpecialInfo>.Quick(_focus.Design.ZENLELIX, M.m<ConstructableSpecialInfo>(I => ProcessEngineUiHelp.CjeGeneratorDescription(I, null))));
			segment.AddInterpretter(SubjectiveDisplay<ConstructableSpecialInfo>.Quick(_focus.Design.ZENLELIX, M.m<ConstructableSpecialInfo>(I => ProcessEngineUiHelp.HarvestingDescription(I, null, 1))));
		}

		/// <summary>
		/// Adds read-only figures from the design, each computed by its lambda when the display
		/// evaluates it. Nothing in this segment writes to the design.
		/// </summary>
		private void Stats()
		{
			var segment = CreateTableSegment(3,10);
			segment.SqueezeTable = false;
			segment.BackgroundStyleWhereApplicable = SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			segment.NameWhereApplicable = _locFile.Get("Segment_Stats", "Stats");
			segment.SpaceBelow = 30f;

			// Shows the total material capacity from ZENLELIX beside
			// Design.MaterialSupplyCapacity, both passed through ToLargeReadable. The tooltip
			// describes the second figure as capacity times one minus procurement.
			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_MaterialCapacity", "Material capacity {0}, {1} is cargo",
					I.Design.ZENLELIX.MaterialCapacity.ToLargeReadable(), I.Design.MaterialSupplyCapacity.ToLargeReadable())),
				_locFile.Get("Display_MaterialCapacity_Tip", "The total storage capacity and capacity for deliverable materials (material capacity x (1-procurement setting for materials)")));

			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_EnergyCapacity", "Energy capacity {0}, {1} is cargo",
					I.Design.ZENLELIX.EnergyCapacity.ToLargeReadable(), I.Design.EnergySupplyCapacity.ToLargeReadable())),
				_locFile.Get("Display_EnergyCapacity_Tip", "The total storage capacity and capacity for deliverable energy (energy capacity x (1-procurement setting for energy)")));

			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_RepairCapacity", "Repair capacity {0}",
					I.Design.RepairCapacity.ToLargeReadable())), _locFile.Get("Display_RepairCapacity_Tip", "The number of repair tentacles")));

			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_HarvestingCapacity", "Harvesting capacity {0}",
					I.Design.HarvestCapacity.ToLargeReadable())), _locFile.Get("Display_HarvestingCapacity_Tip", "The number of material gatherers and oil drills")));

			// Material cost goes to Format unchanged, without ToLargeReadable, unlike the
			// capacity, repair and harvesting lines.
			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_MaterialCost", "Material Cost {0} ",
					I.Design.ResourceCost.Material)), _locFile.Get("Display_MaterialCost_Tip", "The cost of this design in materials")));

			// Shows ConstructableType through its default string form.
			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus,  M.m<DesignEditor>(I => _locFile.Format("Display_ConstructType", "Construct type {0}",
					I.Design.ConstructableType)), _locFile.Get("Display_ConstructType_Tip", "Either vehicle structure or fortress.")));

			// Volume comes from ZENLELIX.AliveVolume, while the three size lines use the x, y and
			// z parts of Design.Size.
			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_Volume", "Volume {0} [m³]",
					I.Design.ZENLELIX.AliveVolume)), _locFile.Get("Display_Volume_Tip", "The volume of all alive blocks in the vehicle. For info only.")));

			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_Width", "Width {0} [m] ",
					I.Design.Size.x)), _locFile.Get("Display_Width_Tip", "The approximate width of the design")));

			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_Height", "Height {0} [m] ",
					I.Design.Size.y)), _locFile.Get("Display_Height_Tip", "The approximate height of the design")));

			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_Length", "Length {0} [m] ",
					I.Design.Size.z)), _locFile.Get("Display_Length_Tip", "The approximate length of the design")));

			// Maximum altitude and top speed are the values stored on ZENLELIX. The tooltips note
			// that the lowest of these across a fleet limits the fleet.
			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_MaximumAltitude", "Maximum Altitude {0} [m] ",
					I.Design.ZENLELIX.MaxAltitude)), _locFile.Get("Display_MaximumAltitude_Tip",
					"The measured maximum altitude of the design. This will be a limiting factor for fleets if this design has a lower maximum altitude than the rest of the designs in the fleet.")));

			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_MaximumSpeed", "Maximum speed {0} [m/s] ",
					I.Design.ZENLELIX.TopSpeed)), _locFile.Get("Display_MaximumSpeed_Tip",
					"The measured maximum speed of the design. This will be a limiting factor for fleets if this design has a lower maximum speed than the rest of the designs in the fleet.")));

			// Shows the stored Design.ChecksumOfFile, which this tab never recalculates.
			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_Checksum", "Checksum {0} ",
					I.Design.ChecksumOfFile)), _locFile.Get("Display_Checksum_Tip", "The checksum of the blueprint file on disk. Whenever the blueprint file changes the checksum must be updated. These checksums are calculated every time you save your planet.")));
		}

		/// <summary>
		/// Builds the firepower tuning section: a display of the stored total, sliders for
		/// plus/minus, multiplier and the three versus factors, and two summary lines from the
		/// design's derived firepower values.
		/// </summary>
		private void Firepower()
		{
			var segment = CreateStandardSegment();
			segment.SpaceBelow = 30f;

			// TotalFirepower is read from ZENLELIX and passed through R1 before formatting.
			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => _locFile.Format("Display_TotalFirepower", "Total firepower: {0}", R1(I.Design.ZENLELIX.TotalFirepower))),
				_locFile.Get("Display_TotalFirepower_Tip", "Estimate of the total firepower of the vehicle. It has been previously measured and saved into the blueprint.")));

			// Slider from -100 to 100 in steps of 0.5 that writes Design.FirepowerPlusMinus.
			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick<DesignEditor>(_focus, -100, 100, 0.5f, M.m<DesignEditor>(I => I.Design.FirepowerPlusMinus),
				_locFile.Get("Option_Firepower", "Firepower plus/minus: <<{0}>>"), (I,f)=> I.Design.FirepowerPlusMinus = f, 
				_locFile.Get("Option_Firepower_Tip", "Manually adjust (plus or minus) the fire power estimate for this vehicle. This additional firepower is added after the firepower multiplier but before the multiplication by the Vs Ground Units Factor, Vs Air Units Factor and Vs Underwater Units Factor.")));

			// The multiplier's lower bound is 0.1 rather than 0, so this slider cannot set it to
			// zero. Its upper bound is 10, in steps of 0.1.
			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick<DesignEditor>(_focus, 0.1f, 10, 0.1f, M.m<DesignEditor>(I => I.Design.FirepowerMultiplier),
				_locFile.Get("Option_FirepowerMultiplier","Firepower multiplier: <<{0}>>"), (I, f) => I.Design.FirepowerMultiplier = f,
				_locFile.Get("Option_FirepowerMultiplier_Tip", "Manually adjust (multiply) the total measured firepower.")));

			// The three versus factors share a range of 0 to 10 in steps of 0.1, so unlike the
			// multiplier each one can be set to 0.
			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick<DesignEditor>(_focus, 0, 10, 0.1f, M.m<DesignEditor>(I => I.Design.VsGroundFactor),
				_locFile.Get("Option_GroundFactor","Vs. ground factor: <<{0}>>"), (I, f) => I.Design.VsGroundFactor = f,
				_locFile.Get("Option_GroundFactor_Tip", "The performance vs ground unit. 1 means the adjusted firepower exactly estimates the strength vs ground / slow units.")));

			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick<DesignEditor>(_focus, 0, 10, 0.1f, M.m<DesignEditor>(I => I.Design.VsAirFactor),
				_locFile.Get("Option_AirFactor", "Vs. air factor: <<{0}>>"), (I, f) => I.Design.VsAirFactor = f,
				_locFile.Get("Option_AirFactor_Tip", "The performance vs air units. 1 means the adjusted firepower exactly estimates the strength vs air or fast units.")));

			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick<DesignEditor>(_focus, 0, 10, 0.1f, M.m<DesignEditor>(I => I.Design.VsUnderseaFactor),
				_locFile.Get("Option_UnderwaterFactor", "Vs. underwater factor: <<{0}>>"), (I, f) => I.Design.VsUnderseaFactor = f,
				_locFile.Get("Option_UnderwaterFactor_Tip", "The performance vs underwater unit. 1 means the adjusted firepower exactly estimates the strength vs underwater units.")));

			// Slots 0 to 3 take the measured total, multiplier, plus/minus and adjusted total, and
			// slots 4 to 6 take the three versus totals. Slot 7 is FirepowerToMaterialRatio scaled
			// by 1000 before R2, so a ratio of 0.0125 is shown from 12.5. This line formats with
			// string.Format over the looked-up text.
			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => string.Format(_locFile.Get("Option_TotalAdjustedFirepower", "Measure firepower of {0} is multiplied by x{1} and then has {2} added to it to produce a total adjusted "
					+ "firepower of {3}. The value vs air or fast units is {4} and vs slow and low units it is {5}. Vs underwater units it is {6}. The firepower to material ratio (x1000) is {7}."),
					R1(I.Design.TotalMeasuredFirepower), I.Design.FirepowerMultiplier, I.Design.FirepowerPlusMinus, R1(I.Design.TotalAdjustedFirepower),
					R1(I.Design.TotalAdjustedFirepowerVsFastOrAir), R1(I.Design.TotalAdjustedFirepowerVsLowAndSlow),
					R1(I.Design.TotalAdjustedFirepowerVsUnderwater), R2(1000 * I.Design.FirepowerToMaterialRatio))))
			);

			// Slot 0 is EffectiveHealthPerMaterial through R1, and slot 1 is Design.Strength as
			// stored.
			segment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => string.Format(_locFile.Get("Option_EffectiveHealthPerMaterial", "Effective health of {0} per material cost. Fire power ratio multiplied by effective health per material "
					+ "(x30) of {1}"), R1(I.Design.EffectiveHealthPerMaterial), I.Design.Strength))));
		}

		/// <summary>
		/// Adds the adventure spawning sliders. The whole segment is hidden unless the header read
		/// through Planet.i.File.Header allows adventures, and that check reads the planet afresh
		/// each time the condition runs.
		/// </summary>
		private void AdventureStuff()
		{
			var segment = CreateTableSegment(3,2);
			segment.SqueezeTable = false;
			segment.SpaceBelow = 30f;
			segment.BackgroundStyleWhereApplicable = SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			segment.NameWhereApplicable = _locFile.Get("Segment_AdventureModeSettings", "Adventure mode settings");

			segment.SetConditionalDisplay(() => Planet.i.File.Header.AllowAdventures);

			// The mean slider runs from 0 to 120 in steps of 5 and writes
			// Design.AdventureModeDifficultyMean.
			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick<DesignEditor>(_focus, 0, 120, 5, M.m<DesignEditor>(I => I.Design.AdventureModeDifficultyMean),
				_locFile.Get("Option_AdventureModeMeanDifficulty", "Adventure mode mean difficulty (0 -> 100) is <<{0}>>"), (I, f) => I.Design.AdventureModeDifficultyMean = f,
				_locFile.Get("Option_AdventureModeMeanDifficulty_Tip", "Spawning chance follows a normal distribution with a mean value (this) and a standard deviation (below). The chance "
					+ "is then multiplied by the chance factor (also below).")));

			// The sigma slider runs from 0 to 100 in steps of 1.
			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick<DesignEditor>(_focus, 0, 100, 1, M.m<DesignEditor>(I => I.Design.AdventureModeDifficultySigma),
				_locFile.Get("Option_AdventureModeDifficultyStandardDeviation", "Adventure Mode difficulty standard deviation (0 -> 100) is <<{0}>>"), (I, f) => I.Design.AdventureModeDifficultySigma = f,
				_locFile.Get("Option_AdventureModeDifficultyStandardDeviation_Tip", "Spawning chance follows a normal distribution with a mean value (above) and a standard deviation (this). The chance"
					+ " is then multiplied by the chance factor (below).")));

			// The chance factor runs from 0 to 10 in steps of 0.1.
			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick<DesignEditor>(_focus, 0, 10, 0.1f, M.m<DesignEditor>(I => I.Design.AdventureModeChance),
				_locFile.Get("Option_AdventureModeChanceFactor", "Adventure mode chance factor (0 -> 10) is <<{0}>>"), (I, f) => I.Design.AdventureModeChance = f,
				_locFile.Get("Option_AdventureModeChanceFactor_Tip", "Spawning chance follows a normal distribution with a mean value (top) and a standard deviation (above). The chance "
					+ "is then multiplied by the chance factor (this).")));
		}

		/// <summary>
		/// Builds two segments of campaign AI spawning options. Both show only while
		/// Design.CampaignSpawnOptions is not Off, so choosing Off in the drop-down hides them.
		/// </summary>
		private void CampaignSpawnSettings()
		{
			var segment = CreateTableSegment(2,4);
			segment.SqueezeTable = false;
			segment.SpaceBelow = 30f;
			segment.BackgroundStyleWhereApplicable = SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			segment.NameWhereApplicable = _locFile.Get("Segment_CampaignOptions", "Campaign options");

			segment.SetConditionalDisplay(() => _focus.Design.CampaignSpawnOptions != CampaignSpawnOptions.Off);

			// Uses the full SubjectiveFloatClamped constructor, whose arguments are minimum,
			// maximum, getter, step, subject, label, setter, null and tooltip, each passed through
			// M.m where needed. The relative chance runs from 0 to 100 in steps of 0.05.
			segment.AddInterpretter(new SubjectiveFloatClamped<DesignEditor>(
				M.m<DesignEditor>(0),
				M.m<DesignEditor>(100),
				M.m<DesignEditor>(I => I.Design.RelativeChanceOfSpawn),
				M.m<DesignEditor>(0.05f),
				_focus,
				M.m<DesignEditor>(I => _locFile.Format("Display_SpawnChanceMultiplier", "Spawn chance multiplier <<{0}>>", I.Design.RelativeChanceOfSpawn)),
				(I, f) => I.Design.RelativeChanceOfSpawn = f,
				null,
				M.m<DesignEditor>(new ToolTip(_locFile.Get("Display_SpawnChanceMultiplier_Tip", "Modifies the chance of building in campaign. The AI will have a lot of additional preferences about what it builds but this will also be taken into account.\n\n<<Default = 1>>"), 200))));

			// The range starts at -1 so the tooltip's -1 no-limit value can be chosen. The float
			// is cast to int on write, which truncates toward zero, so 12.9 is stored as 12.
			segment.AddInterpretter(new SubjectiveFloatClamped<DesignEditor>(
				M.m<DesignEditor>(-1),
				M.m<DesignEditor>(1000),
				M.m<DesignEditor>(I => I.Design.MaximumConcurrentInstances),
				M.m<DesignEditor>(1),
				_focus,
				M.m<DesignEditor>(I => _locFile.Format("Display_MaximumConcurrentInstances", "Maximum concurrent instances <<{0}>>", I.Design.MaximumConcurrentInstances)),
				(I, f) => I.Design.MaximumConcurrentInstances = (int)f,
				null,
				M.m<DesignEditor>(new ToolTip(_locFile.Get("Display_MaximumConcurrentInstances_Tip","This force will not spawn more than this many copies of itself. They can spawn multiple copies into special fleets- but if more than the maximum number are spawned into special fleets none will spawn. Set to -1 or some large number to remove the limit.\n\n<<Default = -1>>"),200))));

			// "Seen after" runs from 0 to 100 hours and "seen before" from 0 to 10000, both in
			// steps of 0.25.
			segment.AddInterpretter(new SubjectiveFloatClamped<DesignEditor>(
				M.m<DesignEditor>(0),
				M.m<DesignEditor>(100),
				M.m<DesignEditor>(I => I.Design.SeenAfter_Hours),
				M.m<DesignEditor>(0.25f),
				_focus,
				M.m<DesignEditor>(I => _locFile.Format("Display_Hours", "Seen after <<{0}>> hours", I.Design.SeenAfter_Hours)),
				(I, f) => I.Design.SeenAfter_Hours = f,
				null,
				M.m<DesignEditor>(new ToolTip(_locFile.Get("Display_Hours_Tip", "The number of hours of campaign time that must pass before this force will spawn. It can still spawn in special fleets regardles of this time however.\n\n<<Default = 0>>"), 200))));

			segment.AddInterpretter(new SubjectiveFloatClamped<DesignEditor>(
				M.m<DesignEditor>(0), 
				M.m<DesignEditor>(10000),
				M.m<DesignEditor>(I => I.Design.SeenBefore_Hours),
				M.m<DesignEditor>(0.25f),
				_focus,
				M.m<DesignEditor>(I => _locFile.Format("Display_Hours2", "Seen before <<{0}>> hours", I.Design.SeenBefore_Hours)),
				(I, f) => I.Design.SeenBefore_Hours = f,
				null,
				M.m<DesignEditor>(new ToolTip(_locFile.Get("Display_Hours2_Tip", "This force will not spawn (except in special fleets) once this many hours of campaign time have passed.\n\n<<Default = 10000>>"), 200))));

			// Starts a second segment with the same display condition, holding the objective usage
			// toggles.
			segment = CreateTableSegment(2,4);
			segment.SqueezeTable = false;
			segment.SpaceBelow = 30f;
			segment.BackgroundStyleWhereApplicable = SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			segment.NameWhereApplicable = _locFile.Get("Segment_CampaignObjectiveUsageOptions", "Campaign objective usage options");

			segment.SetConditionalDisplay(() => _focus.Design.CampaignSpawnOptions != CampaignSpawnOptions.Off);

			// The setter ignores the bool it receives and XORs CombatRoles into
			// CampaignObjectives, so each call flips the flag: set becomes cleared, and cleared
			// becomes set. The checked state is read back with HasAFlagNoGarbage.
			segment.AddInterpretter(SubjectiveToggle<DesignEditor>.Quick(_focus, _locFile.Get("Toggle_CombatRoles", "Combat roles"),
				new ToolTip(_locFile.Get("Toggle_CombatRoles_Tip", "Allow this design to be used in combat roles"), 200), (I, b) => I.Design.CampaignObjectives ^= CampaignObjectiveUsage.CombatRoles,
				I => I.Design.CampaignObjectives.HasAFlagNoGarbage(CampaignObjectiveUsage.CombatRoles)));
		}

		/// <summary>
		/// Gives each DropDown its menu, a predicate that says whether a menu value matches the
		/// design's current value, and a setter for the chosen value.
		/// </summary>
		private void DropDowns()
		{
			var segment = CreateTableSegment(2,10);
			segment.SqueezeTable = false;
			segment.BackgroundStyleWhereApplicable = SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			segment.NameWhereApplicable = _locFile.Get("Segment_DropDownMenus", "Drop down menus");
			segment.SpaceBelow = 30f;

			// Changing this value also changes which campaign segments show, because their display
			// conditions read Design.CampaignSpawnOptions.
			segment.AddInterpretter(new DropDown<DesignEditor,CampaignSpawnOptions> (_focus, DDM_CampaignSpawnOptions, (I,t)=>I.Design.CampaignSpawnOptions == t, (I,t)=>I.Design.CampaignSpawnOptions = t));
			segment.AddInterpretter(new DropDown<DesignEditor, FactionDesignVisibility>(_focus, DDM_DesignVisibility, (I,t)=>I.Design.Visibility == t, (I,t)=>I.Design.Visibility = t));
			segment.AddInterpretter(new DropDown<DesignEditor, FactionDesignMainMenuSpawn>(_focus, DDM_DesignMainMenuSpawn, (I,t)=> I.Design.MainMenuSpawnOptions == t, (I,t) => I.Design.MainMenuSpawnOptions = t));
			segment.AddInterpretter(new DropDown<DesignEditor, enumBlueprintType>(_focus, DDM_BlueprintType, (I,t) => I.Design.BlueprintType == t, (I,t) => I.Design.BlueprintType = t));
			// Choosing the first corporation entry writes NoLinkage, and the match against the
			// current value uses == on FactionObjectId.
			segment.AddInterpretter(new DropDown<DesignEditor, FactionObjectId>(_focus, DDM_CorporationSelection, (I, t) => I.Design.CorporationID == t, (I, t) => I.Design.CorporationID = t));
			// Travel mode is written through SetTravelMode rather than by assigning the ZENLELIX field,
			// even though it is read directly from ZENLELIX.
			segment.AddInterpretter(new DropDown<DesignEditor, ForceTravelRestrictions>(_focus, DDM_TravelRestrictions, (I,t)=> I.Design.ZENLELIX.TravelRestrictions == t, (I,t)=> I.SetTravelMode(t)));
			// Procurement is set through the editor's method rather than written straight to ZENLELIX,
			// and the value is truncated to a whole percent.
			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick(_focus, 0, 100, 1, M.m<DesignEditor>(I=> I.Design.ZENLELIX.MaterialProcurement0To100), _locFile.Get("MaterialProcurement", "Material {0}%"),  (I,f) => I.SetMaterialProcurement((int)f), _locFile.Get("MaterialProcurement_Tip", "Set the Material procurement percentage")));
			// As with material, a slider value of 37.6 reaches SetEnergyProcurement as 37. The
			// shown value is read back from ZENLELIX.EnergyProcurement0To100.
			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick(_focus, 0, 100, 1, M.m<DesignEditor>(I => I.Design.ZENLELIX.EnergyProcurement0To100), _locFile.Get("EnergyProcurement", "Energy {0}%"),  (I,f) => I.SetEnergyProcurement((int)f), _locFile.Get("EnergyProcurement_Tip", "Set the Energy procurement percentage")));
		}

		/// <summary>
		/// Adds free-text fields that each read and write one design property: the name, the
		/// description, the notes stored in TypeTags, and the song hashtags.
		/// </summary>
		private void Naming()
		{
			var segment = CreateStandardSegment();
			segment.SpaceAbove = 30f;
			segment.SpaceBelow = 30f;

			segment.AddInterpretter(TextInput<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => I.Design.Name), _locFile.Get("Input_DesignName", "Design name"), new ToolTip(_locFile.Get("Input_DesignName_Tip", "Change the name of the design")), (I, s) => I.Design.Name = s));

			// The description is read from and written to Description.ScrapableEnglish. The
			// returned input is kept so it can be switched to a multi-line area.
			var subjectiveTextInput = segment.AddInterpretter(TextInput<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => I.Design.Description.ScrapableEnglish), _locFile.Get("Input_DesignDescription/Lore", "Design description / lore"),
				new ToolTip(_locFile.Get("Input_DesignDescription/Lore_Tip", "Change the description / lore of the vehicle.")),
				(I, s) => I.Design.Description.ScrapableEnglish = s));

			subjectiveTextInput.UseTextArea = true;

			segment.AddInterpretter(TextInput<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => I.Design.TypeTags), _locFile.Get("Input_CreatorPrivateNotes", "Creator private notes"), new ToolTip(_locFile.Get("Input_CreatorPrivateNotes_Tip", "Write whatever notes you want here.")), (I, s) => I.Design.TypeTags = s));

			// The tooltip embeds the two help texts from MusicHashTagHelp in slots 0 and 1.
			segment.AddInterpretter(TextInput<DesignEditor>.Quick(_focus,  M.m<DesignEditor>(I => I.Design.SongHashTags), _locFile.Get("Input_SongHashTag","Song hashtags"),
				new ToolTip(_locFile.Format("Input_SongHashTag_Tip",
					"Pick hashtags for the songs you want to associate to this vehicle..\n\n{0}\n\n{1}", MusicHashTagHelp.ForceSongUsage, MusicHashTagHelp.HashTagFieldDescription)),
				(I,s)=> I.Design.SongHashTags = s));
		}

		/// <summary>
		/// Adds spawning options that show only while CampaignSpawnOptions is exactly All. The
		/// argument sliders are built from the spawn routine chosen at build time, which is why
		/// changing the routine triggers a rebuild.
		/// </summary>
		private void SpawnSettings()
		{
			var segment = CreateTableSegment(1,10);
			segment.SqueezeTable = true;
			segment.BackgroundStyleWhereApplicable = SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			segment.NameWhereApplicable = _locFile.Get("Segment_CampaignSpawningSettings", "Campaign Spawning settings");
			segment.SetConditionalDisplay(() => _focus.Design.CampaignSpawnOptions == CampaignSpawnOptions.All);
			segment.SpaceBelow = 30f;

			// Engagement range runs from 300 to 10000 m in steps of 50, and broadside angle from
			// -180 to 180 degrees in steps of 5.
			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick<DesignEditor>(_focus, 300, 10000, 50, M.m<DesignEditor>(I => I.Design.DesiredEngagementRange),
				_locFile.Get("Option_DesiredEngagementRange", "Engagment range <<{0}>> (m)"), (I, f) => I.Design.DesiredEngagementRange = f,
				_locFile.Get("Option_DesiredEngagementRange_Tip", "The engagement range that the unit will attempt to start at during campaign battles.\n\n<<Default = 1000>>")));

			segment.AddInterpretter(SubjectiveFloatClamped<DesignEditor>.Quick<DesignEditor>(_focus, -180, 180, 5, M.m<DesignEditor>(I => I.Design.SpawnBroadsideAngle),
				_locFile.Get("Option_BroadsideAngle", "Broadside angle <<{0}>> (degrees)"), (I, f) => I.Design.SpawnBroadsideAngle = f,
				_locFile.Get("Option_BroadsideAngle_Tip", "The angle that this force spawns at in relation to the rest of the fleet.\n\n<<Default = 0>>")));

			// Rebuilds the screen after writing the new routine. Without the rebuild, the argument
			// sliders below would keep the previous routine's names, ranges and visibility,
			// because toReturn is computed only once per build.
			segment.AddInterpretter(new DropDown<DesignEditor, SpawnDelgate>(_focus, DDM_DesignSpawnEnum, (I,t) => I.Design.eSpawnDelegate == t, (I, t) =>
			{
				I.Design.eSpawnDelegate = t;
				TriggerScreenRebuild();
			}));

			// Gets the chosen routine's function with zeros for its three arguments and calls it
			// once. The returned object supplies the names, ranges, steps and used flags that the
			// sliders below read.
			var fn = SpawnOffsetDelegates.GetDelegate(_focus.Design.eSpawnDelegate, 0, 0, 0);
			var toReturn = fn();

			// A null result adds no argument sliders for this routine.
			if(toReturn != null)
			{

				// The slider's subject is toReturn, which supplies the minimum, maximum, step and
				// name. The value itself is read from and written to _focus.Design.SpawnFirstArg,
				// so it stays on the design when the routine changes and is then shown within the
				// new routine's range.
				var a = segment.AddInterpretter(new SubjectiveFloatClamped<SpawnDelegateReturn>(M.m<SpawnDelegateReturn>(I => I.FirstArgMin), M.m<SpawnDelegateReturn>(I => I.FirstArgMax), M.m<SpawnDelegateReturn>(I => _focus.Design.SpawnFirstArg),
					M.m<SpawnDelegateReturn>(I => I.FirstArgDelta), toReturn, M.m<SpawnDelegateReturn>(I => _locFile.Format("Option_FirstArgs", "{0}: <<{1}>>", I.FirstArgName, _focus.Design.SpawnFirstArg)), (I, f) => _focus.Design.SpawnFirstArg = f, null,
					M.m<SpawnDelegateReturn>(I => new ToolTip(_locFile.Get("Option_FirstArgs_Tip", "Check the tooltip on the drop down to see what this does.\n\n<<Default = 0>>"), 200))));

				// Hidden unless the routine reports that it uses its first argument. The second
				// and third sliders follow the same pattern with their own flags and
				// SpawnSecondArg and SpawnThirdArg.
				a.SetConditionalDisplayFunction(() => toReturn.FirstArgUsed);

				var b = segment.AddInterpretter(new SubjectiveFloatClamped<SpawnDelegateReturn>(M.m<SpawnDelegateReturn>(I => I.SecondArgMin), M.m<SpawnDelegateReturn>(I => I.SecondArgMax), 
					M.m<SpawnDelegateReturn>(I => _focus.Design.SpawnSecondArg), M.m<SpawnDelegateReturn>(I => I.SecondArgDelta), toReturn, M.m<SpawnDelegateReturn>(I => _locFile.Format("Option_SecondArgs", "{0}: <<{1}>>", I.SecondArgName, _focus.Design.SpawnSecondArg)), (I, f) => _focus.Design.SpawnSecondArg = f, null,
					M.m<SpawnDelegateReturn>(I => new ToolTip(_locFile.Get("Option_SecondArgs_Tip", "Check the tooltip on the drop down to see what this does.\n\n<<Default = 0>>"), 200))));

				b.SetConditionalDisplayFunction(()=> toReturn.SecondArgUsed);

				var c = segment.AddInterpretter(new SubjectiveFloatClamped<SpawnDelegateReturn>(M.m<SpawnDelegateReturn>(I => I.ThirdArgMin), M.m<SpawnDelegateReturn>(I => I.ThirdArgMax), 
					M.m<SpawnDelegateReturn>(I => _focus.Design.SpawnThirdArg), M.m<SpawnDelegateReturn>(I => I.ThirdArgDelta), toReturn, M.m<SpawnDelegateReturn>(I => _locFile.Format("Option_ThirdParams", "{0}: <<{1}>>", I.ThirdArgName, _focus.Design.SpawnThirdArg)),
					(I,f) => _focus.Design.SpawnThirdArg = f, null,
					M.m<SpawnDelegateReturn>(I => new ToolTip(_locFile.Get("Option_ThirdParams_Tip", "Check the tooltip on the drop down to see what this does.\n\n<<Default = 0>>"), 200))));

				c.SetConditionalDisplayFunction(() => toReturn.ThirdArgUsed);
			}
		}

		/// <summary>
		/// Adds a horizontal row of actions, each delegated to a DesignEditor method.
		/// </summary>
		private void TheButtons()
		{
			var segment = CreateStandardHorizontalSegment();
			segment.SpaceBelow = 30f;

			var reloadAttributesButton = segment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus, _locFile.Get("Button_ReloadAttributes", "Reload attributes from blueprint file"),
				new ToolTip(_locFile.Get("Button_ReloadAttributes_Tip", "After changing your blueprint you may want to click this to reload the design attributes from the blueprint file. This operation may be done automatically when the integrity of your Planet is checked.")),
				I => I.LoadAttributesFromFile()));

			// While IsSpawningAndSaving is true, the button and its text turn grey. Only the
			// colours change here, because the click handler has no check of its own.
			reloadAttributesButton.Color = M.m<DesignEditor>(I => I.IsSpawningAndSaving ? Color.grey : Color.white);
			reloadAttributesButton.TextColor = M.m<DesignEditor>(I => I.IsSpawningAndSaving ? Color.grey : Color.white);

			segment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus, _locFile.Get("Button_LoadDesign", "Load design into world to inspect (destroyed after 120 seconds)"),
				new ToolTip(_locFile.Get("Button_LoadDesign_Tip", "Load the design into the world to inspect it. It will be automatically destroyed after 120 seconds. It will spawn at the position of your camera and your player will be placed in it's chair if possible.")),
				I => I.SpawnFor120Seconds()));

			// Uses the full button constructor so the label can change. It reads
			// IsSpawningAndSaving each time and shows the in-progress text while a spawn-and-save
			// runs.
			segment.AddInterpretter(new SubjectiveButton<DesignEditor>(_focus, M.m<DesignEditor>(I =>
			{
				if(!I.IsSpawningAndSaving)
					return _locFile.Get("Button_LoadAndSave", "Load and save design near instantly");

				return _locFile.Get("Button_LoadAndSaveInProgress", "In progress");

			}), M.m<DesignEditor>(new ToolTip(_locFile.Get("Button_LoadAndSave_Tip", "To keep design file up to date with game version"))), null, I => I.SpawnAndSaveNearInstantly()));
			// Calls DeleteButton directly, and this screen adds no confirmation step of its own.
			segment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus, _locFile.Get("Button_Delete", "Delete"), new ToolTip(_locFile.Get("Button_Delete_Tip", "Permanently delete this design")),
				I => I.DeleteButton()));
		}

		private void GenericFleetShit()
		{
		}

		/// <summary>
		/// Sets where the design's blueprint comes from, using a source drop-down, a filename input
		/// and one browse button per local source. A workshop segment handles lookup and download
		/// by ID.
		/// </summary>
		private void FileSourceSelection()
		{
			var segment = CreateStandardSegment();
			segment.SpaceBelow = 30f;

			segment.AddInterpretter(new DropDown<DesignEditor,FactionDesignFileSource>(_focus, DDM_FileSource, (I, t) => I.Design.FileSource == t, (I, t) =>
			{
				// FileFound is reset to Unchecked before the source changes, so the filename shows
				// red until the file is found again under the new source.
				I.Design.FileFound = FactionDesignFileFoundState.Unchecked;
				I.Design.FileSource = t;
			}));

			// Typed names go through CleanStringDirectoryFileName before
			// UpdateFilenameAndChangeFileFoundStatus. Names picked in the browse pop-ups are
			// passed without that step.
			var filenameInput = segment.AddInterpretter(TextInput<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => I.Design.Filename),
				_locFile.Get("Input_Filename", "Filename:"), new ToolTip(_locFile.Get("Input_Filename_Tip", "Enter the filename")),
				(I, s) => I.Design.UpdateFilenameAndChangeFileFoundStatus(s.CleanStringDirectoryFileName())));

			// Shows green only for Found, while Unchecked and NotFound both show red.
			filenameInput.TextColor = M.m<DesignEditor>(I => I.Design.FileFound == FactionDesignFileFoundState.Found ? Color.green : Color.red);

			// The three browse buttons share one pattern and differ only in the folder opened and
			// the source that shows them. PlayerFolder uses GetPlayerBlueprintFolderOnly, BuiltIn
			// uses GetBuiltInBlueprintFolder, and TransferedWithPlanet uses
			// GetPlayerBlueprintFolder.
			var browsePlayerButton = segment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus, _locFile.Get("Button_BrowsePlayer", "Browse"), 
				new ToolTip(_locFile.Get("Button_BrowsePlayer_Tip", "Browse for a design")), I =>
				{
					GuiPopUp.Instance.Add(new PopupTreeView(_locFile.Get("Popup_PlayercreatedDesign", "Browse for a player-created design"), FtdGuiUtils.GetFileBrowserFor(GameFolders.GetPlayerBlueprintFolderOnly()),
						(s, b) =>
						{
							// Leaves the filename unchanged when the pop-up's flag is false or the
							// returned path is null or empty.
							if (!b || string.IsNullOrEmpty(s))
								return;

							I.Design.UpdateFilenameAndChangeFileFoundStatus(s);
						}));
				}));

			browsePlayerButton.SetConditionalDisplayFunction(()=> _focus.Design.FileSource == FactionDesignFileSource.PlayerFolder);

			var browseBuiltInButton = segment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus, _locFile.Get("Button_BrowseBuiltIn", "Browse"), new ToolTip(_locFile.Get("Button_BrowseBuiltIn_Tip", "Browse for a design")),
				I =>
				{
					GuiPopUp.Instance.Add(new PopupTreeView(_locFile.Get("Popup_BuiltinDesign", "Browse for a built-in design"), FtdGuiUtils.GetFileBrowserFor(GameFolders.GetBuiltInBlueprintFolder()),
						(s, b) =>
						{
							if (!b || string.IsNullOrEmpty(s))
								return;

							I.Design.UpdateFilenameAndChangeFileFoundStatus(s);
						}));
				}));

			browseBuiltInButton.SetConditionalDisplayFunction(() => _focus.Design.FileSource == FactionDesignFileSource.BuiltIn);

			var browseTransferredButton = segment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus, _locFile.Get("Button_BrowseTransferred", "Browse"), 
				new ToolTip(_locFile.Get("Button_BrowseTransferred_Tip", "Browse for a design")), I =>
				{
					GuiPopUp.Instance.Add(new PopupTreeView(_locFile.Get("Popup_WorldTransferedDesign", "Browse for a world transfered design"), FtdGuiUtils.GetFileBrowserFor(GameFolders.GetPlayerBlueprintFolder()),
						(s, b) =>
						{
							if (!b || string.IsNullOrEmpty(s))
								return;

							I.Design.UpdateFilenameAndChangeFileFoundStatus(s);
						}));
				}));

			browseTransferredButton.SetConditionalDisplayFunction(() => _focus.Design.FileSource == FactionDesignFileSource.TransferedWithPlanet);

			// Creates a separate segment that shows only when the file source is SteamWorkshop.
			var workshopSegment = CreateStandardSegment();
			workshopSegment.SetConditionalDisplay(() => _focus.Design.FileSource == FactionDesignFileSource.SteamWorkshop);

			// Converts the typed ID with StringToULong, with ReturnIfSuccess(0) supplying the
			// fallback, and writes the number back with the "0" format, so the stored identifier
			// is always a plain integer string.
			var workshopIdInput = workshopSegment.AddInterpretter(TextInput<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => I.Design.ExternalSourceIdentifier), _locFile.Get("Input_WorkshopId", "Workshop ID:"), new ToolTip(_locFile.Get("Input_WorkshopId_Tip", "Set the workshop ID here")), (I, s) => I.Design.UpdateExternalIdentifierAndChangeExternalFileFoundStatus(s.StringToULong().ReturnIfSuccess(0).ToString("0"))));
			// Shows blue while Unchecked, green when Found and red when NotFound. Any other state
			// throws ArgumentOutOfRangeException.
			workshopIdInput.Color = M.m<DesignEditor>(I =>
			{
				switch (I.Design.FileFoundExternal)
				{
					case FactionDesignFileFoundState.Unchecked:
						return Color.blue;
					case FactionDesignFileFoundState.Found:
						return Color.green;
					case FactionDesignFileFoundState.NotFound:
						return Color.red;
					default:
						throw new ArgumentOutOfRangeException();
				}
			});

			// Builds a check-only request with no filename, stores it on WorkshopRequest for the
			// status line below, and queues it. Its callbacks set FileFoundExternal and play the
			// success or failure sound.
			var checkExistsButton = workshopSegment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus,_locFile.Get("Button_CheckExistence", "Check it exists"),new ToolTip(_locFile.Get("Button_CheckExistence_Tip", "Checks that the file exists on the steam workshop.")),I =>
			{
				I.WorkshopRequest = new WorkshopItemRequest
				{
					WorkshopIdentifier = I.Design.ExternalSourceIdentifier.StringToULong().ReturnIfSuccess(0),
					FileName = null,
					CheckExistsOnly = true,
					fnSuccess = r =>
					{
						I.Design.FileFoundExternal = FactionDesignFileFoundState.Found;
						GUISoundManager.GetSingleton().PlaySuccess();
					},
					fnFailure = r =>
					{
						I.Design.FileFoundExternal = FactionDesignFileFoundState.NotFound;
						GUISoundManager.GetSingleton().PlayFailure();
					}
				};

				WorkshopItemGetter.Instance.AddRequest(I.WorkshopRequest);
			}));

			// The Check and Download buttons swap places: Check shows until the external file is
			// Found, and Download shows only after that.
			checkExistsButton.SetConditionalDisplayFunction(() => _focus.Design.FileFoundExternal != FactionDesignFileFoundState.Found);

			var downloadButton = workshopSegment.AddInterpretter(SubjectiveButton<DesignEditor>.Quick(_focus, _locFile.Get("Button_Download","Download"), new ToolTip(_locFile.Get("Button_Download_Tip", "Download the file from the workshop. It will write the file to the \"file name\" path")), I =>
			{
				// Download writes to AutoDownloadFilename. Success resets the local FileFound to
				// Unchecked, so the downloaded file must be found again. Failure marks the
				// external file NotFound, which hides Download and brings back Check. These
				// callbacks play no sound, unlike the check request.
				I.WorkshopRequest = new WorkshopItemRequest
				{
					WorkshopIdentifier = I.Design.ExternalSourceIdentifier.StringToULong().ReturnIfSuccess(0),
					FileName = I.Design.AutoDownloadFilename,
					CheckExistsOnly = false,
					fnSuccess = r=> I.Design.FileFound = FactionDesignFileFoundState.Unchecked,
					fnFailure = r => I.Design.FileFoundExternal = FactionDesignFileFoundState.NotFound
				};
				WorkshopItemGetter.Instance.AddRequest(I.WorkshopRequest);
			}));

			downloadButton.SetConditionalDisplayFunction(() => _focus.Design.FileFoundExternal == FactionDesignFileFoundState.Found);

			// Shows the status of the latest request kept on WorkshopRequest. Before any request
			// is made, the null-conditional passes null to the display.
			workshopSegment.AddInterpretter(SubjectiveDisplay<DesignEditor>.Quick(_focus, M.m<DesignEditor>(I => I.WorkshopRequest?.GetStatusString()), _locFile.Get("Display_WorkshopRequest", "Status of the workshop request")));
		}
	}
}
