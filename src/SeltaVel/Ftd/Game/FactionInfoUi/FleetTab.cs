/*
 * Builds a console screen tab for one fleet of a faction. It shows a fleet statistics table, then
 * a selectable list of the fleet's forces when there is more than one, then a stack of detail
 * tables for every force. Build is the entry point: for each force, DisplayForce adds basic stats,
 * abilities, engines, movement and design description segments, and each of these appears only
 * while _focus reports that force as inspected. The toggles in the forces list change that
 * inspected state, so selecting a force reveals its detail tables. Most shown values are supplied
 * as lambdas over the fleet or force, but which rows and widgets exist is decided once, from the
 * state when Build runs.
 */
using System;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Game.FactionInfoUi
{
	/// <summary>
	/// A screen whose focus is a ForceFleetFaction: _focus.Fleet supplies the fleet and its forces,
	/// and _focus also tracks which forces are inspected.
	/// </summary>
	public class FleetTab : SuperScreen<ForceFleetFaction>
	{
		/// <summary>
		/// Shared by every instance and loaded once by the static constructor; every label passes a
		/// key plus default text to Get or Format.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// Space above every untitled per-force sub-table, so it sits close to the titled
		/// basic-stats table above it, which uses 30.
		/// </summary>
		private float _defaultForceTableSpacingAbove = 5f;
		/// <summary>
		/// Extra space after a force's last segment, which separates one force's block of tables
		/// from the next.
		/// </summary>
		private float _defaultGapBetweenForcesBelow = 50f;

		static FleetTab()
		{
			FleetTab._locFile = Loc.GetFile("Game_FactionInfoUI_FleetTab");
		}
		/// <summary>
		/// The tab title is formatted with the fleet name as it is when the tab is constructed.
		/// </summary>
		public FleetTab(ConsoleWindow window, ForceFleetFaction focus) : base(window, focus)
		{
			Name = new Content(FleetTab._locFile.Format("Tab_Fleet", "<i>Fleet:</i> {0}", focus.Fleet.Name), new ToolTip(FleetTab._locFile.Get("Tab_Fleet_Tip", "View all the information about this fleet here", true), 200f), "fleet");
		}

		/// <summary>
		/// Segments are created in the order they appear, so the fleet table comes first, then the
		/// forces list, then each force's tables in the order of Fleet.forces.
		/// </summary>
		public override void Build()
		{
			// A 3 by 10 grid holding five fleet-wide entries, each evaluated with the fleet passed
			// as I.
			ScreenSegmentTable screenSegmentTable = CreateTableSegment(3, 10);
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			screenSegmentTable.NameWhereApplicable = FleetTab._locFile.Get("Table_FleetStatistics", "Fleet statistics", true);
			screenSegmentTable.AddInterpretter<SubjectiveDisplay<Fleet>>(SubjectiveDisplay<Fleet>.Quick(_focus.Fleet, M.m<Fleet>((Fleet I) => FleetTab._locFile.Format("Display_MaximumSpeed", "Maximum speed: {0}m/s", Rounding.R1(I.GetTopSpeed()))), FleetTab._locFile.Get("Display_MaximumSpeed_Tip", "The maximum speed the fleet can move at. It'll move as slow as its slowest force.", true)));
			screenSegmentTable.AddInterpretter<SubjectiveDisplay<Fleet>>(SubjectiveDisplay<Fleet>.Quick(_focus.Fleet, M.m<Fleet>((Fleet I) => FleetTab._locFile.Format("Display_MaximumAltitude", "Maximum altitude: {0}m", Rounding.R0(I.MaximumAltitude))), FleetTab._locFile.Get("Display_MaximumAltitude_Tip", "The maximum altitude the fleet can move at. This is limited by the altitude limit of the lowest force.", true)));
			screenSegmentTable.AddInterpretter<SubjectiveDisplay<Fleet>>(SubjectiveDisplay<Fleet>.Quick(_focus.Fleet, M.m<Fleet>((Fleet I) => FleetTab._locFile.Format("Display_CurrentAltitude", "Current altitude: {0}m", Rounding.R0(I.CurrentPosition.y))), null));
			// The checks run from most restrictive to least: a fleet that is both land and water
			// locked must be caught first, or it would be reported as only water locked.
			screenSegmentTable.AddInterpretter<SubjectiveDisplay<Fleet>>(SubjectiveDisplay<Fleet>.Quick(_focus.Fleet, M.m<Fleet>(delegate(Fleet I)
			{
				if (I.LandLocked && I.WaterLocked)
				{
					return FleetTab._locFile.Get("Return_LandLocked", "Land locked and water locked. Cannot move!", true);
				}
				if (I.WaterLocked)
				{
					return FleetTab._locFile.Get("Return_WaterLocked", "Water locked", true);
				}
				if (I.LandLocked)
				{
					return FleetTab._locFile.Get("Return_LandLocked2", "Land locked", true);
				}
				if (I.GroundLocked)
				{
					return FleetTab._locFile.Get("Return_GroundLocked", "Ground locked", true);
				}
				return FleetTab._locFile.Get("Return_Flying", "Flying", true);
			}), FleetTab._locFile.Get("Tip_TravelOptionsOf", "The travel options of the fleet.", true)));
			// A null or empty objective description falls back to the "No objective" text.
			screenSegmentTable.AddInterpretter<SubjectiveDisplay<Fleet>>(SubjectiveDisplay<Fleet>.Quick(_focus.Fleet, M.m<Fleet>((Fleet I) => (!string.IsNullOrEmpty(I.DescriptionOfObjective)) ? I.DescriptionOfObjective : FleetTab._locFile.Get("Display_NoObjective", "No objective", true)), FleetTab._locFile.Get("Display_NoObjective_Tip", "Description of the objective given to this fleet.", true)));
			screenSegmentTable.SpaceBelow = 30f;
			screenSegmentTable.SpaceAbove = 30f;
			// The selection list is built only for fleets with two or more forces; a single-force
			// fleet gets only its detail tables.
			if (_focus.Fleet.ForceCount > 1)
			{
				ScreenSegmentTable forcesTable = CreateTableSegment(3, 10);
				forcesTable.SqueezeTable = false;
				forcesTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
				forcesTable.NameWhereApplicable = FleetTab._locFile.Get("Table_ForcesIn", "Forces in the fleet", true);
				for (int i = 0; i < _focus.Fleet.ForceCount; i++)
				{
					Force force = _focus.Fleet.forces[i];
					// The toggle's state comes from IsForceInspected. A left click always calls
					// SetForceInspected with true and true, whatever the toggle's new value.
					SubjectiveToggle<Force> subjectiveToggle = forcesTable.AddInterpretter<SubjectiveToggle<Force>>(SubjectiveToggle<Force>.Quick(force, force.GetNameWithStatusColored(false), new ToolTip(FleetTab._locFile.Get("Toggle_NameWithStatus_Tip", "See more data on this force. Right click to add to the selection.", true), 200f), delegate(Force I, bool b)
					{
						_focus.SetForceInspected(I, true, true);
					}, (Force I) => _focus.IsForceInspected(I)));
					// A right click passes the toggle's new value with false as the third
					// argument; per the tooltip, this adds the force to the selection rather than
					// replacing it.
					subjectiveToggle.fnEffectRightClick = ((Force I, bool b) => _focus.SetForceInspected(I, b, false));
				}
			}
			// The counter starts at 0, so forces at positions 0, 1 and 2 get odd values of true,
			// false and true, which are passed down to the table builders.
			int forceCounter = 0;
			for (int j = 0; j < _focus.Fleet.ForceCount; j++)
			{
				DisplayForce(_focus.Fleet.forces[j], forceCounter++ % 2 == 0);
			}
		}

		/// <summary>
		/// Each call reassigns screenSegmentTable, so after the four calls it holds the movement
		/// table. That table gets the gap below only when DisplayIm adds nothing; otherwise
		/// DisplayIm's description segment carries the gap.
		/// </summary>
		private void DisplayForce(Force force, bool odd)
		{
			ScreenSegmentTable screenSegmentTable = Force_BasicStats(force, odd);
			screenSegmentTable = Force_Abilities(force, odd);
			screenSegmentTable = Force_Engines(force, odd);
			screenSegmentTable = Force_Movement(force, odd);
			if (!DisplayIm(force))
			{
				screenSegmentTable.SpaceBelow = _defaultGapBetweenForcesBelow;
			}
		}
		/// <summary>
		/// Builds the titled table that opens a force's block, with 30 units above it to separate
		/// it from the preceding content.
		/// </summary>
		private ScreenSegmentTable CreateForceTable(int cols, int rows, string name, bool odd)
		{
			ScreenSegmentTable screenSegmentTable = CreateTableSegment(cols, rows);
			if (odd)
			{
				screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			}
			else
			{
				screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			}
			screenSegmentTable.NameWhereApplicable = name;
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.SpaceAbove = 30f;
			return screenSegmentTable;
		}
		/// <summary>
		/// Builds an untitled follow-on table for a force, spaced tightly under the previous one by
		/// _defaultForceTableSpacingAbove.
		/// </summary>
		private ScreenSegmentTable CreateForceSimpleTable(int cols, int rows, bool odd)
		{
			ScreenSegmentTable screenSegmentTable = CreateTableSegment(cols, rows);
			if (odd)
			{
				screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
			}
			else
			{
				screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
			}
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.SpaceAbove = _defaultForceTableSpacingAbove;
			return screenSegmentTable;
		}
		/// <summary>
		/// Builds the first table of a force's block: its health bar, resource bars, travel mode,
		/// volume, cost and speed, plus conditional rows. It is visible only while the force is
		/// inspected.
		/// </summary>
		private ScreenSegmentTable Force_BasicStats(Force force, bool odd)
		{
			ScreenSegmentTable screenSegmentTable = CreateForceTable(3, 10, FleetTab._locFile.Format("Table_NameBasicStats", "{0} basic stats", force.Name), odd);
			screenSegmentTable.SetConditionalDisplay(() => _focus.IsForceInspected(force));

			// The bar spans 0 to 1, and its value is StateOfRepairAccountingForExtraDamage rounded
			// by Rounding.R2. Its format text is replaced just below by DisplayString, and the
			// text box is hidden.
			SubjectiveFloatClampedWithBar<Force> subjectiveFloatClampedWithBar = screenSegmentTable.AddInterpretter(SubjectiveFloatClampedWithBar<Force>.Quick(force, 0f, 1f, 0f, M.m<Force>((Force I) => Rounding.R2(I.ZENLELIX.StateOfRepairAccountingForExtraDamage)), FleetTab._locFile.Get("Bar_NotUsed", "not used. {0}", true), null, new ToolTip(FleetTab._locFile.Get("Bar_NotUsed_Tip", "The force's health", true), 200f)));
			subjectiveFloatClampedWithBar.DisplayTextBox = false;
			// Compares the unrounded value exactly: 0 shows "Queued for building" and 1 shows
			// "Full health". Anything else is shown as a percentage; for example, 0.456 becomes
			// 45.6, which is passed to Rounding.R0.
			subjectiveFloatClampedWithBar.DisplayString = M.m<Force>(delegate(Force I)
			{
				if (I.ZENLELIX.StateOfRepairAccountingForExtraDamage == 0f)
				{
					return FleetTab._locFile.Get("Return_Queued", "Queued for building", true);
				}
				if (I.ZENLELIX.StateOfRepairAccountingForExtraDamage == 1f)
				{
					return FleetTab._locFile.Get("Return_FullHealth", "Full health", true);
				}
				return FleetTab._locFile.Format("Return_Health", "Health: {0}%", Rounding.R0(100f * I.ZENLELIX.StateOfRepairAccountingForExtraDamage));
			});

			// Material and energy bars; the procurement fraction for each is read now and fixed
			// inside that bar's label.
			DispRz(screenSegmentTable, force.Material, force.ZENLELIX.MaterialProcurement0to1);
			DispRz(screenSegmentTable, force.Energy, force.ZENLELIX.EnergyProcurement0to1);
			// TravelRestrictions is turned into text once here, so this row does not track later
			// changes the way the lambda rows do.
			screenSegmentTable.AddInterpretter<StringDisplay>(StringDisplay.Quick(force.ZENLELIX.TravelRestrictions.ToString(), FleetTab._locFile.Get("Display_TravelModeOf", "The travel mode of the force", true)));
			screenSegmentTable.AddInterpretter<SubjectiveDisplay<Force>>(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force I) => FleetTab._locFile.Format("Display_Volume", "Volume: <b>{0}</b>m³", I.ZENLELIX.AliveVolume.ToLargeReadable())), null));
			screenSegmentTable.AddInterpretter<SubjectiveDisplay<Force>>(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force I) => FleetTab._locFile.Format("Display_Cost", "Cost: <b>{0}</b> materials", I.Source.GetResourceCost(ValueQueryType.AliveSubsAndDrones).Material.ToLargeReadable())), null));
			screenSegmentTable.AddInterpretter<SubjectiveDisplay<Force>>(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force I) => FleetTab._locFile.Format("Display_Speed", "Speed: <b>{0}</b> m/s", Rounding.R0(I.GetSpeedNow()))), null));
			// The altitude row exists only if the force could be airborne when Build ran, and it
			// shows the current altitude against GetMaxAltitudeNow.
			if (force.ForceCanBeAirborne)
			{
				screenSegmentTable.AddInterpretter<SubjectiveDisplay<Force>>(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force I) => FleetTab._locFile.Format("Display_Altitude", "Altitude: <b>{0}</b>m of <b>{1}</b>m", Rounding.R0(I.GetGamePositionOfForce().y), Rounding.R0(I.GetMaxAltitudeNow()))), null));
			}
			// Only in capped campaigns: the force's value divided by the starting world material
			// balance, times 100. For example, 5000 of 200000 gives 2.5, shown as "2.5%";
			// placeholder {2} is the force value and {1} is the balance.
			if (InstanceSpecification.i.Header.IsCappedCampaign)
			{
				screenSegmentTable.AddInterpretter<SubjectiveDisplay<Force>>(SubjectiveDisplay<Force>.Quick(force, M.m<Force>(delegate(Force I)
				{
					double forceValue = InstanceSpecification.i.MaterialReplenishment.ValueForce(I, out double hardware, out double cargo);
					double startingBalance = InstanceSpecification.i.MaterialReplenishment.CaptureOrReturnStartingMaterialBalance();
					return FleetTab._locFile.Format("Display_TotalWorldMaterialBudgetOf", "Force contains {0}% of the total world material budget ({2} of {1})", Rounding.R2(forceValue / startingBalance * 100.0), startingBalance.ToLargeReadable(), forceValue.ToLargeReadable());
				}), string.Format(FleetTab._locFile.Get("_TotalValueOfThisUnit", "The total value of this unit, in proportion to the {0} material cap of the planet", true), InstanceSpecification.i.MaterialReplenishment.CaptureOrReturnStartingMaterialBalance())));
			}
			// The speed-setting drop-down is offered only for forces of the player's own team.
			if (force.FactionId == GAME_STATE.MyTeam)
			{
				screenSegmentTable.AddInterpretter<DropDown<Force, SpeedSetting>>(ProcessEngineUiHelp.GetSpeedSettingWidget(force));
			}
			return screenSegmentTable;
		}
		/// <summary>
		/// Lists whichever production abilities the force has. Each row carries its own condition
		/// function, tested against the damaged value being above 0.
		/// </summary>
		private ScreenSegmentTable Force_Abilities(Force force, bool odd)
		{
			ScreenSegmentTable screenSegmentTable = CreateForceSimpleTable(3, 10, odd);
			screenSegmentTable.SetConditionalDisplay(() => _focus.IsForceInspected(force));
			SubjectiveDisplay<Force> harvestingDisplay = screenSegmentTable.AddInterpretter<SubjectiveDisplay<Force>>(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force I) => ProcessEngineUiHelp.HarvestingDescription(I.ZENLELIX, I.OutOfPlayProcessEngine, 1f))));
			harvestingDisplay.SetConditionalDisplayFunction(() => force.ZENLELIX.HarvestingCapacityWithDamage > 0f);
			SubjectiveDisplay<Force> fuelGenerationDisplay = screenSegmentTable.AddInterpretter<SubjectiveDisplay<Force>>(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force I) => ProcessEngineUiHelp.FuelGenerationDescription(I.ZENLELIX, I.OutOfPlayProcessEngine))));
			fuelGenerationDisplay.SetConditionalDisplayFunction(() => force.ZENLELIX.CommodityProductionPerSecondWithDamage > 0f);
			SubjectiveDisplay<Force> rtgDisplay = screenSegmentTable.AddInterpretter<SubjectiveDisplay<Force>>(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force I) => ProcessEngineUiHelp.RtgGenerationDescription(I.ZENLELIX, I.OutOfPlayProcessEngine))));
			rtgDisplay.SetConditionalDisplayFunction(() => force.ZENLELIX.RTGVolumeWithDamage > 0f);
			SubjectiveDisplay<Force> turbineDisplay = screenSegmentTable.AddInterpretter<SubjectiveDisplay<Force>>(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force f) => ProcessEngineUiHelp.TurbinePowerDescription(f.ZENLELIX, f.OutOfPlayProcessEngine))));
			turbineDisplay.SetConditionalDisplayFunction(() => force.ZENLELIX.SteamTurbinePowerWithDamage > 0f);
			SubjectiveDisplay<Force> cjeGeneratorDisplay = screenSegmentTable.AddInterpretter<SubjectiveDisplay<Force>>(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force f) => ProcessEngineUiHelp.CjeGeneratorDescription(f.ZENLELIX, f.OutOfPlayProcessEngine))));
			cjeGeneratorDisplay.SetConditionalDisplayFunction(() => force.ZENLELIX.CjeGeneratorEnergyOutput > 0f);
			// The battery segments are added below the previous segment only for the player's own
			// forces. Their existence is decided once, from SteamTurbinePower and
			// CjeGeneratorEnergyOutput at build time.
			if (force.ZENLELIX.SteamTurbinePower > 0f && force.FactionId == GAME_STATE.MyTeam)
			{
				ScreenSegmentStandard turbineBatterySegment = CreateStandardSegment(InsertPosition.BelowPreviousSegment);
				turbineBatterySegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
				turbineBatterySegment.AddInterpretter<SubjectiveFloatClampedWithNub<Force>>(ProcessEngineUiHelp.GetBarForTurbineBatteryCharge(force));
			}
			if (force.ZENLELIX.CjeGeneratorEnergyOutput > 0f && force.FactionId == GAME_STATE.MyTeam)
			{
				ScreenSegmentStandard cjeBatterySegment = CreateStandardSegment(InsertPosition.BelowPreviousSegment);
				cjeBatterySegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
				cjeBatterySegment.AddInterpretter<SubjectiveFloatClampedWithNub<Force>>(ProcessEngineUiHelp.GetBarForCjeGeneratorBatteryCharge(force));
			}
			return screenSegmentTable;
		}
		/// <summary>
		/// Own forces get an editable table, and other factions' forces get a one-row read-only
		/// summary.
		/// </summary>
		private ScreenSegmentTable Force_Engines(Force force, bool odd)
		{
			if (force.FactionId == GAME_STATE.MyTeam)
			{
				// The three columns hold the engine description, its priority drop-down and its
				// battery bar; RightThenDown fills across a row before moving down.
				ScreenSegmentTable screenSegmentTable = CreateForceSimpleTable(3, 3, odd);
				screenSegmentTable.SetConditionalDisplay(() => _focus.IsForceInspected(force));
				screenSegmentTable.eTableOrder = ScreenSegmentTable.TableOrder.RightThenDown;
				int nextRow = 0;
				if (force.ZENLELIX.EnginePowerWithDamage > 0f)
				{
					// Rows are packed by nextRow, so each present engine kind takes the next free row
					// instead of leaving empty rows for engine kinds the force lacks; the table is
					// sized for three rows.
					screenSegmentTable.AddInterpretter(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force f) => ProcessEngineUiHelp.FuelEngineDescription(f.ZENLELIX, f.OutOfPlayProcessEngine))), nextRow, 0).Justify = new TextAnchor?(TextAnchor.UpperLeft);
					screenSegmentTable.AddInterpretter(ProcessEngineUiHelp.GetDropDownFuelEnginePriorityWidget(force), nextRow, 1);
					screenSegmentTable.AddInterpretter(ProcessEngineUiHelp.GetBarForFuelEngineBatteryCharge(force), nextRow, 2);
					nextRow++;
				}
				if (force.ZENLELIX.SteamPowerWithDamage > 0f)
				{
					screenSegmentTable.AddInterpretter(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force f) => ProcessEngineUiHelp.SteamEngineDescription(f.ZENLELIX, f.OutOfPlayProcessEngine))), nextRow, 0).Justify = new TextAnchor?(TextAnchor.UpperLeft);
					screenSegmentTable.AddInterpretter(ProcessEngineUiHelp.GetDropDownSteamEnginePriorityWidget(force), nextRow, 1);
					screenSegmentTable.AddInterpretter(ProcessEngineUiHelp.GetBarForSteamEngineBatteryCharge(force), nextRow, 2);
					nextRow++;
				}
				if (force.ZENLELIX.ElectricPower > 0f)
				{
					screenSegmentTable.AddInterpretter(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force f) => ProcessEngineUiHelp.ElectricEngineDescription(f.ZENLELIX, f.OutOfPlayProcessEngine))), nextRow, 0).Justify = new TextAnchor?(TextAnchor.UpperLeft);
					screenSegmentTable.AddInterpretter(ProcessEngineUiHelp.GetDropDownElectricEnginePriorityWidget(force), nextRow, 1);
					// Electric and CJE rows do not advance nextRow, so when several of the four engine
					// kinds are present, rows after the first unadvanced one are added at the same
					// row index as the previous row.
					screenSegmentTable.AddInterpretter(new Blank(0f), nextRow, 2);
				}
				if (force.ZENLELIX.CjeGeneratorPowerOutput > 0f)
				{
					screenSegmentTable.AddInterpretter(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force f) => ProcessEngineUiHelp.CjeGeneratorEngineDescription(f.ZENLELIX, f.OutOfPlayProcessEngine))), nextRow, 0).Justify = new TextAnchor?(TextAnchor.UpperLeft);
					screenSegmentTable.AddInterpretter(ProcessEngineUiHelp.GetDropDownCjeGeneratorWidget(force), nextRow, 1);
					screenSegmentTable.AddInterpretter(new Blank(0f), nextRow, 2);
				}
				return screenSegmentTable;
			}
			// All engine descriptions are added without checking whether the force has that engine
			// kind.
			ScreenSegmentTable readOnlyTable = CreateForceSimpleTable(3, 1, odd);
			readOnlyTable.SetConditionalDisplay(() => _focus.IsForceInspected(force));
			readOnlyTable.AddInterpretter(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force f) => ProcessEngineUiHelp.FuelEngineDescription(f.ZENLELIX, f.OutOfPlayProcessEngine))), 0, 0);
			readOnlyTable.AddInterpretter(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force f) => ProcessEngineUiHelp.SteamEngineDescription(f.ZENLELIX, f.OutOfPlayProcessEngine))), 0, 1);
			readOnlyTable.AddInterpretter(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force f) => ProcessEngineUiHelp.ElectricEngineDescription(f.ZENLELIX, f.OutOfPlayProcessEngine))), 0, 2);
			readOnlyTable.AddInterpretter(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force f) => ProcessEngineUiHelp.CjeGeneratorEngineDescription(f.ZENLELIX, f.OutOfPlayProcessEngine))), 0, 2);
			return readOnlyTable;
		}
		/// <summary>
		/// A single-cell table with the force's movement costs. DisplayForce treats it as the
		/// block's last table when there is no design description.
		/// </summary>
		private ScreenSegmentTable Force_Movement(Force force, bool odd)
		{
			ScreenSegmentTable screenSegmentTable = CreateForceSimpleTable(1, 1, odd);
			screenSegmentTable.SetConditionalDisplay(() => _focus.IsForceInspected(force));
			screenSegmentTable.AddInterpretter(SubjectiveDisplay<Force>.Quick(force, M.m<Force>((Force I) => ProcessEngineUiHelp.MovementCosts(I.ZENLELIX, I.OutOfPlayProcessEngine))));
			return screenSegmentTable;
		}
		/// <summary>
		/// Returns false without adding anything when the force has no valid design id; otherwise
		/// it adds the design description with the inter-force gap below it and returns true.
		/// </summary>
		private bool DisplayIm(Force force)
		{
			if (!force.Data.DesignIdValid)
			{
				return false;
			}
			WorldSpecificationFactionDesign factionDesign = force.Data.GetFactionDesign();
			bool enabled;
			// The intel texture is fetched on every call, but it is used only when the out flag
			// enabled comes back true.
			Texture2D factionIntel = ScreenshotTaker.Instance.GetFactionIntel(force.Data.DesignId, out enabled);
			ScreenSegmentStandard screenSegmentStandard = CreateStandardSegment(InsertPosition.BelowPreviousSegment);
			screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(factionDesign.Description.ToString()));
			screenSegmentStandard.SpaceBelow = _defaultGapBetweenForcesBelow;
			screenSegmentStandard.SetConditionalDisplay(() => _focus.IsForceInspected(force));
			// The background image has its own inspected condition, so it is hidden together with
			// the description.
			if (enabled)
			{
				ScreenSegmentBackgroundImage screenSegmentBackgroundImage = AddBackgroundImage();
				screenSegmentBackgroundImage.SetImage = factionIntel;
				screenSegmentBackgroundImage.SetConditionalDisplay(() => _focus.IsForceInspected(force));
			}
			return true;
		}
		/// <summary>
		/// Adds a coloured bar that runs from 0 to the packet's Maximum and is filled to fQuantity,
		/// with a label built from the packet.
		/// </summary>
		private void DispRz(IScreenSegment seg, IResourcePacket packet, float procurement)
		{
			// With a non-zero Maximum, extra cargo is max(0, fQuantity − Maximum × procurement).
			// For example, Maximum 1000, procurement 0.5 and quantity 700 give 200 extra, while
			// quantity 400 gives 0; a Maximum of 0 shows "No {type} storage" instead.
			SubjectiveFloatClampedWithBar<IResourcePacket> subjectiveFloatClampedWithBar = seg.AddInterpretter<SubjectiveFloatClampedWithBar<IResourcePacket>>(new SubjectiveFloatClampedWithBar<IResourcePacket>(M.m<IResourcePacket>(0f), M.m<IResourcePacket>((IResourcePacket I) => I.Maximum), M.m<IResourcePacket>((IResourcePacket I) => I.fQuantity), M.m<IResourcePacket>(0f), packet, M.m<IResourcePacket>((IResourcePacket I) => (I.Maximum != 0f) ? FleetTab._locFile.Format("Return_IsExtraCargo", "{0}: {1} <i>({2} is extra cargo)</i>", I.Type.ToString(), I.fQuantity.ToLargeReadable(), Math.Max(0f, I.fQuantity - I.Maximum * procurement).ToLargeReadable()) : FleetTab._locFile.Format("Return_NoStorage", "No {0} storage", I.Type.ToString())), null, null, M.m<IResourcePacket>((IResourcePacket I) => new ToolTip(FleetTab._locFile.Format("Bar_Resource_Tip", "The amount of {0} in the force.", I.Type.ToString()), 200f)), new string[0]));
			subjectiveFloatClampedWithBar.Fill = ConsoleStyles.Instance.Styles.Sliders.PureWhiteFill;
			// The fill and text colours are looked up once from the packet's resource type at
			// build time.
			subjectiveFloatClampedWithBar.Color = M.m<IResourcePacket>(ResourceParameters.GetColor(packet.Type));
			subjectiveFloatClampedWithBar.DisplayTextBox = false;
			subjectiveFloatClampedWithBar.TextColor = M.m<IResourcePacket>(ResourceParameters.GetContrastColor(packet.Type));
		}
	}
}
