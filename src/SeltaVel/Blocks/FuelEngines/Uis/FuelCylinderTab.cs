/*
 * Builds a console tab that reports on an engine block's cylinders: an overview table and a
 * per-cylinder breakdown. Build runs AddOverview and then AddCylinderTable. AddCylinderTable scans
 * every cylinder to set five part flags, and AddCylinderRow reads those flags, so rows are only
 * valid after that scan in the same call. The header row and each cylinder row add cells in the
 * same order (power, power per material, optional part counts, temperature, spacer), which keeps
 * the columns aligned. All captions come from one localisation file loaded in the static
 * constructor.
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
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.FuelEngines.Uis
{
    public class FuelCylinderTab : SuperScreen<EngineModelBlock>
    {
        /// <summary>
        /// Runs once before first use of the type, so every instance shares the same loaded file in
        /// _locFile.
        /// </summary>
        static FuelCylinderTab()
        {
            FuelCylinderTab._locFile = Loc.GetFile("FuelEngines_FuelCylinderTab");
        }

        public FuelCylinderTab(ConsoleWindow window, EngineModelBlock focus) : base(window, focus)
        {
        }

        /// <summary>
        /// Tab title, a tooltip 200 wide and an identifier string; the title and tooltip are looked
        /// up by key with the given default text.
        /// </summary>
        public override Content Name => new Content(FuelCylinderTab._locFile.Get("Tab_FuelCylinderTab", "Cylinders", true), new ToolTip(FuelCylinderTab._locFile.Get("Tab_FuelCylinderTab_Tip", "Detailed breakdown of the engine's cylinders", true), 200f), "fuelengine_cylinders");

        /// <summary>
        /// The order matters: the overview segment is created first, so it appears above the
        /// cylinder list.
        /// </summary>
        public override void Build()
        {
            AddOverview();
            AddCylinderTable();
        }

        protected void AddOverview()
        {
            CreateHeader(FuelCylinderTab._locFile.Get("Header_CylinderOverview", "Overview", true), new ToolTip(FuelCylinderTab._locFile.Get("Header_CylinderOverview_Tip", "Current state of the engine", true), 200f), InsertPosition.IgnoreOnPageRebuild);
            // Four columns by three rows, matching the three AddDataRow calls below, each adding
            // exactly four cells.
            ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(4, 3);
            screenSegmentTable.SqueezeTable = true;
            // Shows live output as a 0..1 fraction, Mathf.Clamp01(PowerToCreate /
            // MaxPowerEstimate); for example 150 of 600 fills a quarter of the bar, and 700 of 600
            // is held at full. The text shows both values passed through Rounding.R0, as "150 /
            // 600". The setter delegate does nothing, so a value set through the bar is discarded.
            SubjectiveFloatClampedWithBar<EngineModelBlock> powerBar = new SubjectiveFloatClampedWithBar<EngineModelBlock>(M.m<EngineModelBlock>(0f), M.m<EngineModelBlock>(1f), M.m<EngineModelBlock>((EngineModelBlock I) => Mathf.Clamp01(I.Node.PowerCreator.PowerToCreate / I.Node.MaxPowerEstimate)), M.m<EngineModelBlock>(0f), this._focus, M.m<EngineModelBlock>((EngineModelBlock I) => FuelCylinderTab._locFile.Format("Bar_Cylinders_TotalOutput", "{0} / {1}", new object[]
            {
                Rounding.R0(I.Node.PowerCreator.PowerToCreate),
                Rounding.R0(I.Node.MaxPowerEstimate)
            })), delegate (EngineModelBlock I, float f)
            {
            }, null, null, new string[0]);
            // The bar spans 0 to 1 and reads GetAverageCylinderTemp(true) directly. The label
            // multiplies by 100, so an average of 0.45 is shown as "45 °C". Like the power bar,
            // its setter ignores input.
            SubjectiveFloatClampedWithBar<EngineModelBlock> temperatureBar = new SubjectiveFloatClampedWithBar<EngineModelBlock>(M.m<EngineModelBlock>(0f), M.m<EngineModelBlock>((EngineModelBlock I) => 1f), M.m<EngineModelBlock>((EngineModelBlock I) => I.Node.GetAverageCylinderTemp(true)), M.m<EngineModelBlock>(0f), this._focus, M.m<EngineModelBlock>((EngineModelBlock I) => FuelCylinderTab._locFile.Format("Bar_Cylinders_AverageTemp", "{0} °C", new object[]
            {
                Rounding.R1(100f * I.Node.GetAverageCylinderTemp(true))
            })), delegate (EngineModelBlock I, float f)
            {
            }, null, null, new string[0]);
            // The count is formatted into a fixed string here, not a getter, so it stays at the
            // value from build time while the other two rows read the block each time.
            StringDisplay cylinderCountDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.Node.Cylinders.Count));
            powerBar.DisplayTextBox = false;
            temperatureBar.DisplayTextBox = false;
            // All three value cells get the same 300 pixel minimum width so the bars and the count
            // line up in one column.
            cylinderCountDisplay.PrescribedMinWidth = new PixelSizing(300f, Dimension.X);
            powerBar.PrescribedMinWidth = new PixelSizing(300f, Dimension.X);
            temperatureBar.PrescribedMinWidth = new PixelSizing(300f, Dimension.X);
            this.AddDataRow(screenSegmentTable, FuelCylinderTab._locFile.Get("Text_Cylinders_Count", "Cylinder count", true), cylinderCountDisplay);
            this.AddDataRow(screenSegmentTable, FuelCylinderTab._locFile.Get("Bar_Cylinders_PowerOutput", "Total power output", true), powerBar);
            this.AddDataRow(screenSegmentTable, FuelCylinderTab._locFile.Get("Bar_Cylinders_AverageTemperature", "Average cylinder temperature", true), temperatureBar);
        }

        /// <summary>
        /// Creates the cylinder list: one header row followed by one row per cylinder, with part
        /// columns only for part types that some cylinder has.
        /// </summary>
        protected void AddCylinderTable()
        {
            this.CreateHeader(FuelCylinderTab._locFile.Get("Header_Cylinders", "Cylinder list", true), new ToolTip(FuelCylinderTab._locFile.Get("Header_Cylinders_Tip", "Breakdown of the various cylinders in the engine", true), 200f), InsertPosition.IgnoreOnPageRebuild);
            // The flags are instance fields that AddCylinderRow reads; clearing them first stops
            // values from an earlier call from adding columns no current cylinder needs.
            this._hasInjector = false;
            this._hasCarb = false;
            this._hasTurbo = false;
            this._hasSuper = false;
            this._hasExhaust = false;
            // A flag becomes true if at least one cylinder has that part, so a cylinder without it
            // still gets a cell showing "<<0>>" in that column.
            for (int i = 0; i < this._focus.Node.Cylinders.Count; i++)
            {
                FuelEngineCylinderBlock fuelEngineCylinderBlock = this._focus.Node.Cylinders[i];
                if (fuelEngineCylinderBlock.Injectors.Count > 0)
                {
                    this._hasInjector = true;
                }
                if (fuelEngineCylinderBlock.Carbs.Count > 0)
                {
                    this._hasCarb = true;
                }
                if (fuelEngineCylinderBlock.Turbos.Count > 0)
                {
                    this._hasTurbo = true;
                }
                if (fuelEngineCylinderBlock.SuperChargerCount > 0)
                {
                    this._hasSuper = true;
                }
                if (fuelEngineCylinderBlock.Exhausts.Count > 0)
                {
                    this._hasExhaust = true;
                }
            }
            // Four fixed columns (power, power per material, temperature, spacer) plus one per set
            // flag; with injectors and turbos present this gives 4 + 2 = 6.
            int numOfColumns = 4 + (this._hasInjector ? 1 : 0) + (this._hasCarb ? 1 : 0) + (this._hasTurbo ? 1 : 0) + (this._hasSuper ? 1 : 0) + (this._hasExhaust ? 1 : 0);
            // One extra row holds the headers. With no cylinders the table is a single header row.
            ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(numOfColumns, this._focus.Node.Cylinders.Count + 1);
            screenSegmentTable.SqueezeTable = true;
            StringDisplay temperatureHeader = StringDisplay.Quick(FuelCylinderTab._locFile.Get("Header_Cylinders_Temperature", "Temperature", true));
            StringDisplay powerHeader = StringDisplay.Quick(FuelCylinderTab._locFile.Get("Header_Cylinders_Output", "Power", true));
            StringDisplay powerPerMaterialHeader = StringDisplay.Quick(FuelCylinderTab._locFile.Get("Header_Cylinders_Output/mat", "Power/mat", true));
            // Wrapping is turned off so the short captions stay on one line in their fixed widths.
            powerPerMaterialHeader.WrapText = new bool?(false);
            powerHeader.WrapText = new bool?(false);
            temperatureHeader.WrapText = new bool?(false);
            temperatureHeader.PrescribedWidth = new PixelSizing(200f, Dimension.X);
            powerHeader.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
            powerPerMaterialHeader.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
            // Headers are added in the same order AddCylinderRow adds its cells; changing one
            // order without the other moves labels over the wrong data.
            screenSegmentTable.AddInterpretter(powerHeader);
            screenSegmentTable.AddInterpretter(powerPerMaterialHeader);
            if (this._hasInjector)
            {
                StringDisplay injectorHeader = StringDisplay.Quick(FuelCylinderTab._locFile.Get("Header_Cylinders_Injectors", "Inj", true));
                injectorHeader.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
                screenSegmentTable.AddInterpretter(injectorHeader);
            }
            if (this._hasCarb)
            {
                StringDisplay carbHeader = StringDisplay.Quick(FuelCylinderTab._locFile.Get("Header_Cylinders_Carburettors", "Carb", true));
                carbHeader.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
                screenSegmentTable.AddInterpretter(carbHeader);
            }
            if (this._hasTurbo)
            {
                StringDisplay turboHeader = StringDisplay.Quick(FuelCylinderTab._locFile.Get("Header_Cylinders_Turbos", "Turbo", true));
                turboHeader.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
                screenSegmentTable.AddInterpretter(turboHeader);
            }
            if (this._hasSuper)
            {
                StringDisplay superHeader = StringDisplay.Quick(FuelCylinderTab._locFile.Get("Header_Cylinders_Superchargers", "Super", true));
                superHeader.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
                screenSegmentTable.AddInterpretter(superHeader);
            }
            if (this._hasExhaust)
            {
                StringDisplay exhaustHeader = StringDisplay.Quick(FuelCylinderTab._locFile.Get("Header_Cylinders_Exhausts", "Exhaust", true));
                exhaustHeader.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
                screenSegmentTable.AddInterpretter(exhaustHeader);
            }
            // Temperature comes after the part columns, matching where AddCylinderRow adds the
            // temperature bar.
            screenSegmentTable.AddInterpretter(temperatureHeader);
            // A 10 pixel empty cell fills the last column; AddCylinderRow adds one too, so every
            // row has numOfColumns cells.
            Empty spacer = new Empty();
            spacer.PrescribedWidth = new PixelSizing(10f, Dimension.X);
            screenSegmentTable.AddInterpretter(spacer);
            // Rows are numbered from 1 through the serial argument.
            for (int j = 0; j < this._focus.Node.Cylinders.Count; j++)
            {
                this.AddCylinderRow(screenSegmentTable, j + 1, this._focus.Node.Cylinders[j]);
            }
        }

        /// <summary>
        /// Adds one row of cells for a cylinder, in the header order, using the flags set by
        /// AddCylinderTable.
        /// </summary>
        protected void AddCylinderRow(ScreenSegmentTable table, int serial, FuelEngineCylinderBlock cylinder)
        {
            // Bound to this cylinder, not the engine. HeatFraction fills the 0..1 bar and is shown
            // times 100 with one decimal, so 0.732 becomes "73.2 °C".
            SubjectiveFloatClampedWithBar<FuelEngineCylinderBlock> temperatureBar = new SubjectiveFloatClampedWithBar<FuelEngineCylinderBlock>(M.m<FuelEngineCylinderBlock>(0f), M.m<FuelEngineCylinderBlock>((FuelEngineCylinderBlock I) => 1f), M.m<FuelEngineCylinderBlock>((FuelEngineCylinderBlock I) => I.HeatFraction), M.m<FuelEngineCylinderBlock>(0f), cylinder, M.m<FuelEngineCylinderBlock>((FuelEngineCylinderBlock I) => FuelCylinderTab._locFile.Format("Bar_Cylinders_Temperature", "{0} °C", new object[]
            {
                Rounding.R1(100f * I.HeatFraction)
            })), delegate (FuelEngineCylinderBlock I, float f)
            {
            }, null, M.m<FuelEngineCylinderBlock>(new ToolTip(FuelCylinderTab._locFile.Get("Bar_Cylinders_Temperature_Tip", "Current temperature of the cylinder", true), 200f)), new string[0]);
            // Re-evaluated from the cylinder on each display, not fixed at build time.
            SubjectiveDisplay<FuelEngineCylinderBlock> powerDisplay = new SubjectiveDisplay<FuelEngineCylinderBlock>(cylinder, M.m<FuelEngineCylinderBlock>(delegate (FuelEngineCylinderBlock I)
            {
                // Effective power is CurrentNoHeatPower scaled by FuelConstants.HeatPowerFactor of
                // the heat fraction. An overheated cylinder gets the "<!...!>" wrapper instead of
                // "<<...>>".
                float power = Rounding.R1(I.CurrentNoHeatPower * FuelConstants.HeatPowerFactor(I.HeatFraction));
                if (!I.Overheated)
                {
                    return string.Format("<<{0}>>", power);
                }
                return string.Format("<!{0}!>", power);
            }), null);
            SubjectiveDisplay<FuelEngineCylinderBlock> powerPerMaterialDisplay = new SubjectiveDisplay<FuelEngineCylinderBlock>(cylinder, M.m<FuelEngineCylinderBlock>(delegate (FuelEngineCylinderBlock I)
            {
                // Effective power times MaterialToFuelRatio, divided by maximum fuel use times
                // RelativeRpm. For example, power 90, fuel use 3 and RelativeRpm 0.5 give 90 ×
                // ratio / 1.5 = 60 × ratio. When CurrentNoHeatPower is 0 the divisor becomes 1, so
                // the result is 0 and not 0 divided by a possibly zero fuel term.
                float powerPerMaterial = Rounding.R1(I.CurrentNoHeatPower * FuelConstants.HeatPowerFactor(I.HeatFraction) * GameConstants.MaterialToFuelRatio / ((I.CurrentNoHeatPower == 0f) ? 1f : (I.GetMaximumFuelUse(true) * I.Node.RelativeRpm)));
                if (!I.Overheated)
                {
                    return string.Format("<<{0}>>", powerPerMaterial);
                }
                return string.Format("<!{0}!>", powerPerMaterial);
            }), null);
            // Only the bar is drawn; the formatted temperature text is not shown in a separate
            // text box.
            temperatureBar.DisplayTextBox = false;
            temperatureBar.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
            powerDisplay.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
            powerPerMaterialDisplay.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
            // Power cells come first, matching the first two headers.
            table.AddInterpretter(powerDisplay);
            table.AddInterpretter(powerPerMaterialDisplay);
            if (this._hasInjector)
            {
                StringDisplay injectorCell = StringDisplay.Quick("<<" + cylinder.Injectors.Count.ToString() + ">>");
                injectorCell.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
                table.AddInterpretter(injectorCell);
            }
            if (this._hasCarb)
            {
                StringDisplay carbCell = StringDisplay.Quick("<<" + cylinder.Carbs.Count.ToString() + ">>");
                carbCell.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
                table.AddInterpretter(carbCell);
            }
            if (this._hasTurbo)
            {
                StringDisplay turboCell = StringDisplay.Quick("<<" + cylinder.Turbos.Count.ToString() + ">>");
                turboCell.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
                table.AddInterpretter(turboCell);
            }
            if (this._hasSuper)
            {
                StringDisplay superCell = StringDisplay.Quick("<<" + cylinder.SuperChargerCount.ToString() + ">>");
                superCell.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
                table.AddInterpretter(superCell);
            }
            if (this._hasExhaust)
            {
                StringDisplay exhaustCell = StringDisplay.Quick("<<" + cylinder.Exhausts.Count.ToString() + ">>");
                exhaustCell.PrescribedWidth = new PixelSizing(FuelCylinderTab.COLUMN_WIDTH, Dimension.X);
                table.AddInterpretter(exhaustCell);
            }
            // Added after the part count cells to match the temperature header position.
            table.AddInterpretter(temperatureBar);
            Empty spacer = new Empty();
            spacer.PrescribedWidth = new PixelSizing(10f, Dimension.X);
            table.AddInterpretter(spacer);
        }

        /// <summary>
        /// Each call adds one four-cell row: empty padding, a 300 pixel label, the value cell and
        /// closing padding, which fills the four columns of the overview table.
        /// </summary>
        protected void AddDataRow(ScreenSegmentTable table, string text, IInterpretter subject)
        {
            StringDisplay label = StringDisplay.Quick(text);
            label.PrescribedWidth = new PixelSizing(300f, Dimension.X);
            table.AddInterpretter(new Empty());
            table.AddInterpretter(label);
            table.AddInterpretter(subject);
            table.AddInterpretter(new Empty());
        }

        /// <summary>
        /// Shared by all instances and set once by the static constructor.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// Width in pixels for most cells in the cylinder list.
        /// </summary>
        private const int COLUMN_WIDTH = 110;

        /// <summary>
        /// Set by AddCylinderTable and read by AddCylinderRow to decide whether the injector column
        /// exists; the four flags below work the same way for their parts.
        /// </summary>
        private bool _hasInjector;

        private bool _hasCarb;

        private bool _hasTurbo;

        private bool _hasSuper;

        private bool _hasExhaust;
    }
}
