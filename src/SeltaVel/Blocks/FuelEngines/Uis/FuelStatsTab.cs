/*
 * Fills a console tab with tables for one engine block: configuration sliders, build cost, live
 * output, stable output at several RPM caps, and totals over time that include burned material.
 * Build calls the five Add methods in order, and each one makes a header and then a table. A table
 * is filled cell by cell in row order through AddInterpretter, so each row must add exactly as
 * many cells as the table has columns. Most values are computed once as fixed strings while
 * building. The slider setters and tab selection call TriggerRebuild so those snapshots are
 * recomputed; only the current-output rows read the block through lambdas.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using Getters = SeltaVel.Ui.Consoles.Getters;

namespace SeltaVel.Blocks.FuelEngines.Uis
{
    public class FuelStatsTab : SuperScreen<EngineModelBlock>
    {
        /// <summary>
        /// One localisation file is shared by every instance and is loaded once by the static
        /// constructor.
        /// </summary>
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static FuelStatsTab()
        {
            _locFile = Loc.GetFile("FuelEngines_FuelStatsTab");
        }
        public override System.Action OnSelectTab { get; set; }

        public FuelStatsTab(ConsoleWindow window, EngineModelBlock focus) : base(window, focus)
        {
            // Rebuilding on selection refreshes the snapshot numbers, which are taken only while
            // building.
            OnSelectTab = TriggerRebuild;
        }

        public override Content Name => new Content(_locFile.Get("Tab_FuelStatsTab", "Basics"), new ToolTip(_locFile.Get("Tab_FuelStatsTab_Tip", "Cost, volume and weight stats over different time periods")), "fuelengine");

        public override void Build()
        {
            // The call order sets the top-to-bottom order of the sections.
            AddSliders();
            AddCostStatTable();
            AddCurrentStatTable();
            AddStableStatTable();
            AddOverTimeStatsTable();
        }

        protected void AddSliders()
        {
            CreateHeader(_locFile.Get("Header_Configuration", "Configuration"), new ToolTip(_locFile.Get("Header_Configuration_Tip", "Configure the engine here")));
            // The first argument is the column count, as the other tables show by pairing it with
            // their cells per row. With one column, each slider gets its own row.
            ScreenSegmentTable table = CreateTableSegment(1, 4);
            table.SqueezeTable = false;
            // Clamped to the data's own Min and Max in steps of 0.01. The setter stores the new
            // cap and rebuilds, because the stable and over-time tables depend on it.
            table.AddInterpretter(Ui.Consoles.Interpretters.Subjective.Numbers.SubjectiveFloatClampedWithBar<EngineModelBlock>.Quick(_focus, _focus.Data.MaximumRelativeRpm.Min,
                                      _focus.Data.MaximumRelativeRpm.Max, 0.01f, Getters.M.m<EngineModelBlock>((EngineModelBlock I) => I.Data.MaximumRelativeRpm.Us),
                                      _locFile.Get("Bar_MaximumRpm", "Maximum RPM"),
                                      (I, f) =>
                                      {
                                          I.Data.MaximumRelativeRpm.Us = f;
                                          TriggerRebuild();
                                      }, new ToolTip(_locFile.Get("Bar_MaximumRpm_Tip", "Engine will be limited to this fraction of the maximum RPM possible"))));
            table.AddInterpretter(Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider(_focus.Data, (EngineData I) => "BatteryChargeDrive"));
            // The range -1 to 1 with step 1 leaves three positions. The float is rounded to an int
            // before it is stored.
            table.AddInterpretter(Ui.Consoles.Interpretters.Subjective.Numbers.SubjectiveFloatClampedWithBar<EngineModelBlock>.Quick(_focus, -1, 1, 1f, Getters.M.m<EngineModelBlock>((EngineModelBlock I) =>
                                          I.PriorityData.Priority.Us), _locFile.Get("Bar_Priority", "Priority"),
                                      (I, f) =>
                                      {
                                          I.PriorityData.Priority.Us = Rounding.FloatToInt(f);
                                          TriggerRebuild();
                                      }, new ToolTip(_locFile.Get("Bar_Priority_Tip", "Changes the priority of this engine. Lower priority power creators are only used when the high priority ones are already running at full capacity"))));
        }

        protected void AddCostStatTable()
        {
            CreateHeader(_locFile.Get("Header_CostStatistics", "Cost and volume"), new ToolTip(_locFile.Get("Header_CostStatistics_Tip", "Material cost, volume and weight stats")));
            ScreenSegmentTable table = CreateTableSegment(4, 3);
            table.SqueezeTable = true;
            // These strings are formatted once at build, so they change only on a rebuild. R0
            // gives a whole number and R1 gives one decimal.
            var m1 = Ui.Consoles.Interpretters.Simple.StringDisplay.Quick("<<" + Rounding.R0(_focus.GetTotalMaterialCost()) + ">>");
            var m2 = Ui.Consoles.Interpretters.Simple.StringDisplay.Quick("<<" + Rounding.R0(_focus.GetTotalVolume()) + ">>");
            var m3 = Ui.Consoles.Interpretters.Simple.StringDisplay.Quick("<<" + Rounding.R1(_focus.GetTotalWeight()) + ">>");
            AddDataRow(table, _locFile.Get("Tab_FuelStatsTab_Cost", "Material cost"), m1);
            AddDataRow(table, _locFile.Get("Tab_FuelStatsTab_Volume", "Volume (cells occupied)"), m2);
            AddDataRow(table, _locFile.Get("Tab_FuelStatsTab_Weight", "Weight"), m3);
        }

        protected void AddCurrentStatTable()
        {
            CreateHeader(_locFile.Get("Header_CurrentOutput", "Current output"), new ToolTip(_locFile.Get("Header_CurrentOutput_Tip", "Output and material stats for the current RPM")));
            // Four columns match the four cells added by AddDataRow per row.
            ScreenSegmentTable table = CreateTableSegment(4, 6);
            table.SqueezeTable = true;
            // Values are given as lambdas over the block, not as fixed strings, so these rows are
            // read when displayed rather than frozen at build.
            var m1 = new Ui.Consoles.Interpretters.Subjective.SubjectiveDisplay<EngineModelBlock>(_focus, Getters.M.m<EngineModelBlock>((EngineModelBlock I) =>
                "<<" + Rounding.R1(I.Node.RelativeRpm * 100f) + "%>>"), Getters.M.m<EngineModelBlock>((new ToolTip(_locFile.Get("Tab_FuelStatsTab_Rpm_Tip", "Current RPM")))));
            var m2 = new Ui.Consoles.Interpretters.Subjective.SubjectiveDisplay<EngineModelBlock>(_focus, Getters.M.m<EngineModelBlock>((EngineModelBlock I) =>
                "<<" + Rounding.R1(I.Node.PowerCreator.PowerToCreate) + ">>"), Getters.M.m<EngineModelBlock>((new ToolTip(_locFile.Get("Tab_FuelStatsTab_Power_Tip", "Current power output")))));
            // Material per second is FuelUsed / MaterialToFuelRatio. It shows one decimal at 10 or
            // more and two below, e.g. 12.34 and 0.46.
            var m3 = new Ui.Consoles.Interpretters.Subjective.SubjectiveDisplay<EngineModelBlock>(_focus, Getters.M.m<EngineModelBlock>((EngineModelBlock I) =>
                "<<" + (I.Node.PowerCreator.FuelUsed / GameConstants.MaterialToFuelRatio >= 10f ? Rounding.R1(I.Node.PowerCreator.FuelUsed / GameConstants.MaterialToFuelRatio) : Rounding.R2(I.Node.PowerCreator.FuelUsed /
                                                  GameConstants.MaterialToFuelRatio)) + ">>"), Getters.M.m<EngineModelBlock>((new ToolTip(_locFile.Get("Tab_FuelStatsTab_MatPerSec_Tip", "Materials used every second")))));
            // Power per material is ratio × power / fuel. When FuelUsed is 0 the cell shows 0
            // instead of dividing by zero.
            var m4 = new Ui.Consoles.Interpretters.Subjective.SubjectiveDisplay<EngineModelBlock>(_focus, Getters.M.m<EngineModelBlock>((EngineModelBlock I) =>
                "<<" + Rounding.R1(I.Node.PowerCreator.FuelUsed == 0 ? 0 : Rounding.R2(GameConstants.MaterialToFuelRatio * I.Node.PowerCreator.PowerToCreate / I.Node.PowerCreator.FuelUsed)) + ">>"),
                Getters.M.m<EngineModelBlock>((new ToolTip(_locFile.Get("Tab_FuelStatsTab_PowerPerMat_Tip", "Power provided for every 1 material burned")))));
            AddDataRow(table, _locFile.Get("Tab_FuelStatsTab_Rpm", "RPM"), m1);
            AddDataRow(table, _locFile.Get("Tab_FuelStatsTab_Power", "Power output"), m2);
            AddDataRow(table, _locFile.Get("Tab_FuelStatsTab_MatPerSec", "Material/sec"), m3);
            AddDataRow(table, _locFile.Get("Tab_FuelStatsTab_PowerPerMat", "Power/material"), m4);
        }

        protected void AddStableStatTable()
        {
            CreateHeader(_locFile.Get("Header_StableStatistics", "Stable output"),
                new ToolTip(_locFile.Get("Header_StableStatistics_Tip", "Stable outputs and costs at various RPM caps. Assumes all engine priorities are running at full output for determining turbo bonuses from possibly shared exhaust gases")));
            // The engine's volume is the divisor for the power/volume row.
            int mCount = _focus.GetTotalVolume();

            List<int> percents = new List<int>(new[] {25, 50, 75, 100});
            // The configured cap in whole percent, e.g. a cap of 0.6 gives 60.
            int rpm25 = Rounding.FloatToInt(_focus.Data.MaximumRelativeRpm.Us * 100);

            // A cap that is not a multiple of 25 is inserted before the first larger standard
            // value, keeping the list ascending. For example, 60 gives {25, 50, 60, 75, 100}.
            // Multiples of 25 are not inserted; a cap above 100 finds no larger entry and is not
            // added.
            if (rpm25 % 25 != 0)
            {
                for (int j = 0; j < percents.Count; j++)
                {
                    if (rpm25 < percents[j])
                    {
                        percents.Insert(j, rpm25);
                        break;
                    }
                }
            }

            // One label column plus one column per percent.
            int columns = percents.Count + 1;
            ScreenSegmentTable table = CreateTableSegment(columns, 4);
            table.SqueezeTable = true;
            // An empty top-left cell sits above the row labels.
            table.AddInterpretter(new Ui.Consoles.Interpretters.Empty());
            foreach (int i in percents)
            {
                // The inserted cap column is wrapped in "<~ ~>" markup so it stands apart from the
                // standard columns. The value rows below do the same for it.
                if (i % 25 != 0) table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick("<~" + i + "%~>"));
                else table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(i + "%"));
            }

            table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_StableStats_StablePower", "Power")));
            foreach (int i in percents)
            {
                // Stable power at cap i; the out values are discarded here. A non-positive result
                // shows the "<!-!>" placeholder instead of a number, and that placeholder is not
                // given the cap wrapping.
                float power = _focus.Node.MaxStablePower(out float _, out int _, out float _, i, true, true);
                string text = power > 0 ? ("<<" + Rounding.R0(power) + ">>") : "<!-!>";
                if (i % 25 != 0 && power > 0) text = "<~" + text + "~>";
                table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(text));
            }

            table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_StableStats_StablePowerPerMat", "Power/material")));
            foreach (int i in percents)
            {
                // This row is recomputed per percent and uses the third out value. Power divided
                // by (mats / ratio) is power per material, e.g. 1000 / (500 / 50) = 100.
                float power = _focus.Node.MaxStablePower(out float _, out int _, out float mats, i, true, true);
                string text = power > 0 ? ("<<" + Rounding.R1(power / (mats / GameConstants.MaterialToFuelRatio)) + ">>") : "<!-!>";
                if (i % 25 != 0 && power > 0) text = "<~" + text + "~>";
                table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(text));
            }

            table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_StableStats_StablePowerPerVolume", "Power/volume")));
            foreach (int i in percents)
            {
                float power = _focus.Node.MaxStablePower(out float _, out int _, out float _, i, true, true);
                // Stable power is divided by the engine's own volume, so burned material is not
                // counted in this row.
                string text = power > 0 ? ("<<" + Rounding.R1(power / mCount) + ">>") : "<!-!>";
                if (i % 25 != 0 && power > 0) text = "<~" + text + "~>";
                table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(text));
            }
        }

        protected void AddOverTimeStatsTable()
        {
            CreateHeader(_locFile.Get("Header_OverTimeStatistics", "Cost and volume, including materials burned in X minutes"));
            // Snapshot values at build time; changes show only after a rebuild.
            float mCost = _focus.GetTotalMaterialCost();
            int mCount = _focus.GetTotalVolume();
            // The material held per volume cell converts material per minute into volume per
            // minute.
            float costPerVolume = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<RawResourceStoragePerVolumeAttribute>().Value;
            // Fuel use at full RPM is scaled by the configured cap.
            float totalRate = _focus.Node.FuelUseAtMaxRpm * _focus.Data.MaximumRelativeRpm;
            float costRate = totalRate / GameConstants.MaterialToFuelRatio;
            // For example, a rate of 100 with a ratio of 50 gives 2 material/sec, which is 120 per
            // minute. With 40 per volume cell, that is 3 volume per minute.
            float perMinute = costRate * 60;
            float volumePerMinute = perMinute / costPerVolume;
            // This one power value is the numerator for every column of both ratio rows.
            float power = _focus.Node.MaxStablePower(out float _, out int _, out float _, -1, true, true);

            List<int> minutes = new List<int>(new[] {3, 5, 10, 30, 60});
            // A label column plus one column per time period.
            ScreenSegmentTable table = CreateTableSegment(minutes.Count + 1, 7);
            table.SqueezeTable = true;
            table.AddInterpretter(new Ui.Consoles.Interpretters.Empty());
            // The column headers are the bare minute counts.
            foreach (int i in minutes) table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(i + ""));

            string helpPerMat =
                _locFile.Get("Header_OverTimeStatistics_PowerPerMaterial_Tip", "Stable power output, divided by the summed cost of the engine parts and materials burned over X minutes");

            string helpPerVol =
                _locFile.Get("Header_OverTimeStatistics_PowerPerVolume_Tip", "Stable power output, divided by the summed volume of the engine parts and materials burned over X minutes");

            string helpMat = _locFile.Get("Header_OverTimeStatistics_Materials_Tip", "Total cost of the engine parts and materials burned over X minutes");
            string helpVol = _locFile.Get("Header_OverTimeStatistics_Volume_Tip", "Total volume occupied by the engine parts and materials burned over X minutes");

            table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_PowerPerMaterial", "Power/material"), helpPerMat));
            foreach (int i in minutes)
            {
                // Cost after i minutes is the parts cost plus the material burned, e.g. 1000 + 10
                // × 120 = 2200. Power/material therefore falls as the period grows.
                float usedMat = mCost + i * perMinute;
                table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick("<<" + Rounding.R2(power / usedMat) + ">>", helpPerMat));
            }

            table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_PowerPerVolume", "Power/volume"), helpPerVol));
            foreach (int i in minutes)
            {
                // Volume after i minutes is the engine's volume plus the burned material's volume,
                // e.g. 50 + 10 × 3 = 80.
                float usedMat = mCount + i * volumePerMinute;
                table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick("<<" + Rounding.R1(power / usedMat) + ">>", helpPerVol));
            }

            table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_Materials", "Material cost"), helpMat));
            foreach (int i in minutes)
            {
                float usedMat = mCost + i * perMinute;
                table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick("<<" + Rounding.R0(usedMat) + ">>", helpMat));
            }

            table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_Volume", "Volume"), helpVol));
            foreach (int i in minutes)
            {
                float usedMat = mCount + i * volumePerMinute;
                table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick("<<" + Rounding.R0(usedMat) + ">>", helpVol));
            }
        }

        /// <summary>
        /// Adds one four-cell row: empty padding, the label, the value and empty padding. It fits
        /// only four-column tables.
        /// </summary>
        protected void AddDataRow(ScreenSegmentTable table, string text, IInterpretter subject)
        {
            table.AddInterpretter(new Ui.Consoles.Interpretters.Empty());
            table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(text));
            table.AddInterpretter(subject);
            table.AddInterpretter(new Ui.Consoles.Interpretters.Empty());
        }
    }
}
