/*
 * Builds a console tab that shows live figures for a steam system, reading them from the
 * `SteamStats` focus passed to the constructor. `Build` always adds an efficiency table and a
 * steam table. It adds kinetic, power/energy and thrust tables only when the focus's `PartCounts`
 * report the parts that feed them. Each table row holds four cells from `AddDataRow`, and each
 * value cell is a `SubjectiveDisplay` whose lambda formats a field of the focus. The power and
 * thrust sections also get a display condition built from 5-second averages. All labels and
 * tooltips come from the static `_locFile`, which the static constructor fills before any of them
 * are read.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	/// <summary>
	/// Tab screen over a `SteamStats` instance; every row reads from `_focus`, so the tables
	/// reflect whatever that object holds when a display is evaluated.
	/// </summary>
	public class SteamCurrentStatsTab : SuperScreen<SteamStats>
	{
		/// <summary>
		/// Localisation file shared by all instances. Each `Get` call passes a key and an English
		/// default text.
		/// </summary>
		public static ILocFile _locFile;

		public override Content Name
		{
			get
			{
				// A new `Content` is built on each read, pairing the localised title with a
				// 200-wide tooltip and the identifier string.
				return new Content(_locFile.Get("Tab_CurrentStatsTab", "Current system output", true), new ToolTip(_locFile.Get("Tab_CurrentStatsTab_Tip", "Current material usage and steam/power/energy/thrust outputs of the steam system", true), 200f), "steamenginecurrentstats");
			}
		}

		/// <summary>
		/// Runs before the type is first used, so `_locFile` is already set when `Name` or any
		/// table builder calls `Get`.
		/// </summary>
		static SteamCurrentStatsTab()
		{
			_locFile = Loc.GetFile("SteamEngines_Tab_CurrentStatsTab");
		}

		public SteamCurrentStatsTab(ConsoleWindow window, SteamStats focus) : base(window, focus)
		{
		}

		/// <summary>
		/// Creates the sections in a fixed call order, choosing optional ones from part counts read
		/// once here. Parts added later do not add sections until `Build` runs again.
		/// </summary>
		public override void Build()
		{
			this.AddSummaryTable();
			this.AddSteamStatTable();
			// Kinetic stats need a crank or a boiler. Inside, a transmission row is added only if
			// one of those is present too, since this call is its only route.
			if (this._focus.PartCounts[(int)SteamPartType.Crank] > 0 || this._focus.PartCounts[(int)SteamPartType.Boiler] > 0)
			{
				this.AddKineticStatTable();
			}
			if (this._focus.PartCounts[(int)SteamPartType.Gearbox] > 0 || this._focus.PartCounts[(int)SteamPartType.Boiler] > 0)
			{
				// The section is created for a gearbox or a boiler but stays hidden until at least
				// one of the three 5-second averages exceeds 0.001. For example, a gearbox with
				// all three averages at 0 gets a hidden section. The generator term is checked
				// even when no crank generator exists.
				this.AddPowerAndEnergyTable(() => this._focus.GearboxPowerCreated.Last5SecondAverage > 0.001f || this._focus.GeneratorEnergyCreated.Last5SecondAverage > 0.001f || this._focus.TurbineEnergyCreated.Last5SecondAverage > 0.001f);
			}
			if (this._focus.PartCounts[(int)SteamPartType.Propeller] > 0)
			{
				// Thrust rows are created for any propeller but are shown only once the 5-second
				// thrust average passes 0.001.
				this.AddThrustTable(() => this._focus.PropellerThrustCreated.Last5SecondAverage > 0.001f);
			}
		}

		/// <summary>
		/// One row per present part type among gearbox, boiler and propeller, so the table has
		/// between 0 and 3 rows.
		/// </summary>
		protected void AddSummaryTable()
		{
			this.CreateHeader(SteamCurrentStatsTab._locFile.Get("Header_CurrentEfficiencyStats", "Efficiency", true), new ToolTip(SteamCurrentStatsTab._locFile.Get("Header_CurrentEfficiencyStats_Tip", "Current material-efficiency of the steam system", true), 200f), InsertPosition.FromStart);
			bool hasGearbox = this._focus.PartCounts[(int)SteamPartType.Gearbox] > 0;
			bool hasBoiler = this._focus.PartCounts[(int)SteamPartType.Boiler] > 0;
			bool hasPropeller = this._focus.PartCounts[(int)SteamPartType.Propeller] > 0;
			// Example: a gearbox and a propeller but no boiler give 1 + 0 + 1 = 2 rows. With none
			// of the three, the table is created with size 0 and no rows are added.
			int tableSize = (hasGearbox ? 1 : 0) + (hasBoiler ? 1 : 0) + (hasPropeller ? 1 : 0);
			ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(4, tableSize);
			screenSegmentTable.SqueezeTable = true;
			// The crank efficiency row is gated on the gearbox count, not the crank count.
			if (hasGearbox)
			{
				// Reads `CurrentCrankEfficiency` each time the display formats it, passes it
				// through `Rounding.R1`, and wraps the result in `<<` and `>>` like every other
				// value on this tab.
				SubjectiveDisplay<SteamStats> crankEfficiency = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R1(I.CurrentCrankEfficiency))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_CrankEfficiency_Tip", "Crank power and energy/material", true), 200f)));
				this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_CrankEfficiency", "Crank power and energy/material", true), crankEfficiency);
			}
			if (hasBoiler)
			{
				SubjectiveDisplay<SteamStats> turbineEfficiency = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R1(I.CurrentTurbineEfficiency))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TurbineEfficiency_Tip", "Turbine energy/material", true), 200f)));
				this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TurbineEfficiency", "Turbine energy/material", true), turbineEfficiency);
			}
			if (hasPropeller)
			{
				// The value is divided by 10 before `Rounding.R0` and multiplied by 10 after, so
				// the rounding acts on tens. For example, 1234 reaches `R0` as 123.4, and `R0`'s
				// result is multiplied by 10.
				SubjectiveDisplay<SteamStats> thrustPerMaterial = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R0(I.CurrentThrustPerMat / 10f) * 10f)), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_ThrustEfficiency_Tip", "Thrust/material", true), 200f)));
				this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_ThrustEfficiency", "Thrust/material", true), thrustPerMaterial);
			}
		}

		/// <summary>
		/// Adds the four boiler and venting rows with no part-count check. `Build` calls this for
		/// every system.
		/// </summary>
		protected void AddSteamStatTable()
		{
			this.CreateHeader(SteamCurrentStatsTab._locFile.Get("Header_CurrentSteamStats", "Steam", true), new ToolTip(SteamCurrentStatsTab._locFile.Get("Header_CurrentSteamStats_Tip", "Current steam generation and venting", true), 200f), InsertPosition.FromStart);
			ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(4, 6);
			screenSegmentTable.SqueezeTable = true;
			SubjectiveDisplay<SteamStats> steamCreated = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R0(I.BoilerSteamCreated.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_BoilerSteamOutput_Tip", "Boiler steam created/s", true), 200f)));
			// Uses `R2` when the average is 10 or less and `R1` above 10. For example, 0.456 takes
			// `R2` and 12.3 takes `R1`. A NaN average fails the `> 10` test, so it also takes
			// `R2`.
			SubjectiveDisplay<SteamStats> materialBurned = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", (!(I.BoilerMatsBurned.LastSecondAverage > 10f)) ? Rounding.R2(I.BoilerMatsBurned.LastSecondAverage) : Rounding.R1(I.BoilerMatsBurned.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_BoilerMatUse_Tip", "Boiler material used/s", true), 200f)));
			// Divides only when materials burned is not exactly 0 and shows 0 otherwise, so an
			// idle boiler never yields an infinite or NaN ratio. For example, 300 steam from 2
			// material gives 150 before `R1`.
			SubjectiveDisplay<SteamStats> steamPerMaterial = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R1((!(I.BoilerMatsBurned.LastSecondAverage == 0f)) ? (I.BoilerSteamCreated.LastSecondAverage / I.BoilerMatsBurned.LastSecondAverage) : 0f))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_BoilerEfficiency_Tip", "Boiler steam/material", true), 200f)));
			SubjectiveDisplay<SteamStats> steamVented = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R0(I.SteamVented.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_SteamVentedPerSec_Tip", "Steam vented/s", true), 200f)));
			// Rows appear in the order `AddDataRow` is called, so this sequence sets the on-screen
			// order: created, used, ratio, vented.
			this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_BoilerSteamOutput", "Boiler steam created/s", true), steamCreated);
			this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_BoilerMatUse", "Boiler material used/s", true), materialBurned);
			this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_BoilerEfficiency", "Boiler steam/material", true), steamPerMaterial);
			this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_SteamLossPerSec", "Steam vented and dissipated/s", true), steamVented);
		}

		/// <summary>
		/// Rows are grouped in pairs for the crank and the boiler's turbine, plus one transmission
		/// row.
		/// </summary>
		protected void AddKineticStatTable()
		{
			this.CreateHeader(SteamCurrentStatsTab._locFile.Get("Header_CurrentKineticStats", "Kinetic energy", true), new ToolTip(SteamCurrentStatsTab._locFile.Get("Header_CurrentKineticStats_Tip", "Crankshaft and turbine kinetic energy output", true), 200f), InsertPosition.FromStart);
			bool hasCrank = this._focus.PartCounts[(int)SteamPartType.Crank] > 0;
			bool hasBoiler = this._focus.PartCounts[(int)SteamPartType.Boiler] > 0;
			bool hasTransmission = this._focus.PartCounts[(int)SteamPartType.Transmission] > 0;
			// Cranks and boilers each add two rows and a transmission adds one. For example, a
			// crank plus a transmission give 2 + 0 + 1 = 3 rows.
			int tableSize = (hasCrank ? 2 : 0) + (hasBoiler ? 2 : 0) + (hasTransmission ? 1 : 0);
			ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(4, tableSize);
			screenSegmentTable.SqueezeTable = true;
			if (hasCrank)
			{
				// Kinetic gain is rounded with `R0` and losses with `R1`. The same split holds for
				// the turbine pair below.
				SubjectiveDisplay<SteamStats> pistonEnergy = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R0(I.PistonEnergyAdded.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PistonSteamToEnergy_Tip", "Piston steam to kinetic energy/s", true), 200f)));
				SubjectiveDisplay<SteamStats> crankLoss = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R1(I.CrankFrictionLoss.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_CrankKineticLoss_Tip", "Crankshaft loss/s", true), 200f)));
				this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PistonSteamToEnergy", "Piston steam to kinetic energy/s", true), pistonEnergy);
				this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_CrankKineticLoss", "Crankshaft loss/s", true), crankLoss);
			}
			if (hasBoiler)
			{
				SubjectiveDisplay<SteamStats> turbineEnergy = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R0(I.TurbineKineticCreated.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TurbineSteamToEnergy_Tip", "Turbine steam to kinetic energy/s", true), 200f)));
				SubjectiveDisplay<SteamStats> turbineLoss = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R1(I.TurbineFrictionLoss.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TurbineKineticLoss_Tip", "Turbine loss/s", true), 200f)));
				this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TurbineSteamToEnergy", "Turbine steam to kinetic energy/s", true), turbineEnergy);
				this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TurbineKineticLoss", "Turbine loss/s", true), turbineLoss);
			}
			if (hasTransmission)
			{
				// The keys reused here are the `PistonEfficiency` ones, but the default texts
				// describe transmission braking loss.
				SubjectiveDisplay<SteamStats> transmissionLoss = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R1(I.TransmissionBrakingLoss.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PistonEfficiency_Tip", "Transmission braking loss/s", true), 200f)));
				this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PistonEfficiency", "Transmission braking loss/s", true), transmissionLoss);
			}
		}

		/// <summary>
		/// The gearbox power row is always present, so the size starts at 1 and adds one each for a
		/// crank generator and a boiler. For example, a boiler alone gives 2 rows.
		/// </summary>
		protected void AddPowerAndEnergyTable(Func<bool> displayCondition)
		{
			ScreenSegmentHeader screenSegmentHeader = this.CreateHeader(SteamCurrentStatsTab._locFile.Get("Header_CurrentPowerStats", "Power and battery energy", true), new ToolTip(SteamCurrentStatsTab._locFile.Get("Header_CurrentPowerStats_Tip", "Output of gearboxes, crankshaft generators and turbine generators", true), 200f), InsertPosition.FromStart);
			// The crank generator count matters only here. `Build` never checks it, so this row
			// appears only when a gearbox or boiler also exists.
			bool hasCrankGenerator = this._focus.PartCounts[(int)SteamPartType.CrankGenerator] > 0;
			bool hasBoiler = this._focus.PartCounts[(int)SteamPartType.Boiler] > 0;
			int tableSize = 1 + (hasCrankGenerator ? 1 : 0) + (hasBoiler ? 1 : 0);
			ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(4, tableSize);
			screenSegmentTable.SqueezeTable = true;
			SubjectiveDisplay<SteamStats> gearboxPower = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R0(I.GearboxPowerCreated.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_GearboxPower_Tip", "Gearbox kinetic energy to power", true), 200f)));
			this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_GearboxPower", "Gearbox kinetic energy to power", true), gearboxPower);
			if (hasCrankGenerator)
			{
				SubjectiveDisplay<SteamStats> generatorEnergy = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R0(I.GeneratorEnergyCreated.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_GeneratorEnergy_Tip", "Generator kinetic to battery energy/s", true), 200f)));
				this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_GeneratorEnergy", "Generator kinetic to battery energy/s", true), generatorEnergy);
			}
			if (hasBoiler)
			{
				SubjectiveDisplay<SteamStats> turbineEnergy = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R0(I.TurbineEnergyCreated.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TurbineEnergy_Tip", "Turbine battery energy/s", true), 200f)));
				this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TurbineEnergy", "Turbine battery energy/s", true), turbineEnergy);
			}
			// The header and table share one condition so they show and hide together. Hiding only
			// the table would leave an empty header.
			screenSegmentHeader.SetConditionalDisplay(displayCondition);
			screenSegmentTable.SetConditionalDisplay(displayCondition);
		}

		/// <summary>
		/// Always three rows: thrust, energy in, and their ratio.
		/// </summary>
		protected void AddThrustTable(Func<bool> displayCondition)
		{
			ScreenSegmentHeader screenSegmentHeader = this.CreateHeader(SteamCurrentStatsTab._locFile.Get("Header_CurrentThrustStats", "Thrust", true), new ToolTip(SteamCurrentStatsTab._locFile.Get("Header_CurrentThrustStats_Tip", "Propeller thrust output", true), 200f), InsertPosition.FromStart);
			ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(4, 3);
			screenSegmentTable.SqueezeTable = true;
			SubjectiveDisplay<SteamStats> thrust = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R1(I.PropellerThrustCreated.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PropellerThrust_Tip", "Propeller thrust", true), 200f)));
			SubjectiveDisplay<SteamStats> energyUsed = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R1(I.PropellerEnergyUsed.LastSecondAverage))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PropellerEnergyIn_Tip", "Propeller kinetic energy used/s", true), 200f)));
			// Same zero guard as the boiler ratio. Thrust divided by energy is computed only when
			// energy used is not exactly 0, otherwise 0 is shown. For example, 50 thrust from 20
			// energy gives 2.5 before `R1`.
			SubjectiveDisplay<SteamStats> thrustPerEnergy = new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}>>", Rounding.R1((!(I.PropellerEnergyUsed.LastSecondAverage == 0f)) ? (I.PropellerThrustCreated.LastSecondAverage / I.PropellerEnergyUsed.LastSecondAverage) : 0f))), M.m<SteamStats>(new ToolTip(SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PropellerEfficiency_Tip", "Propeller thrust/kinetic energy", true), 200f)));
			this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PropellerThrust", "Propeller thrust", true), thrust);
			this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PropellerEnergyIn", "Propeller kinetic energy used/s", true), energyUsed);
			this.AddDataRow(screenSegmentTable, SteamCurrentStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PropellerEfficiency", "Propeller thrust/kinetic energy", true), thrustPerEnergy);
			// Hidden together while the 5-second thrust average stays at or below 0.001.
			screenSegmentHeader.SetConditionalDisplay(displayCondition);
			screenSegmentTable.SetConditionalDisplay(displayCondition);
		}

		/// <summary>
		/// Adds exactly four cells per row: blank padding, label, value, blank padding. This
		/// matches the 4 passed as the first argument to `CreateTableSegment` by every caller here.
		/// </summary>
		protected void AddDataRow(ScreenSegmentTable table, string text, IInterpretter subject)
		{
			// The cells are added in sequence, so changing their order or count would shift labels
			// and values into other columns.
			table.AddInterpretter<Empty>(new Empty());
			table.AddInterpretter<StringDisplay>(StringDisplay.Quick(text));
			table.AddInterpretter<IInterpretter>(subject);
			table.AddInterpretter<Empty>(new Empty());
		}
	}
}
