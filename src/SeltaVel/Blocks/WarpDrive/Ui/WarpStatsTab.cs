/*
 * Builds the warp-drive "Basics" console tab. The tab holds sliders for three drive settings, a
 * table of the drive's material cost, volume, weight and battery use, and a table projecting cost
 * and volume over fixed minute intervals. Below those come a warp button and a note on the engine
 * figures the projections use. Build calls the section methods in sequence, and selecting the tab
 * runs it again through TriggerRebuild. The nested WarpStats class sums cost, volume and weight
 * over the controller block and the components on its node, and both tables take their fixed
 * totals from a fresh WarpStats.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using ToolTip = SeltaVel.Ui.Tips.ToolTip;

namespace SeltaVel.Blocks.WarpDrive.Ui
{
    public class WarpStatsTab : SuperScreen<WarpDriveController>
    {
        /// <summary>
        /// Shared by every instance of the tab; the static constructor loads it once, before any
        /// tab is built.
        /// </summary>
        public static ILocFile _locFile;

        static WarpStatsTab()
        {
            WarpStatsTab._locFile = Loc.GetFile("WarpDrives_StatsTab");
        }

        public override Action OnSelectTab { get; set; }
        public WarpStatsTab(ConsoleWindow window, WarpDriveController focus) : base(window, focus)
        {
            // Rebuilding on selection recomputes the WarpStats totals, which otherwise stay as
            // they were at the last build.
            this.OnSelectTab = new Action(this.TriggerRebuild);
        }

        public override Content Name
        {
            get => new Content(WarpStatsTab._locFile.Get("Tab_WarpStatsTab", "Basics"), (SeltaVel.Ui.Tips.IToolTip) new ToolTip(WarpStatsTab._locFile.Get("Tab_WarpStatsTab_Tip", "Cost, volume and weight stats over different time periods")), "warpdrive");
        }

        public override void Build()
        {
            this.AddSliders();
            this.AddCostStatTable();
            this.AddOverTimeStatsTable();
            this.AddWarpButton();
            this.AddInfoSection();
        }

        protected void AddSliders()
        {
            this.CreateHeader(WarpStatsTab._locFile.Get("Header_Configuration", "Configuration"), new ToolTip(WarpStatsTab._locFile.Get("Header_Configuration_Tip", "Configure the warpdrive here")), InsertPosition.StartFromBottom);
            ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(1, 3);
            screenSegmentTable.SpaceAbove = 20f;
            screenSegmentTable.SqueezeTable = false;
            // Each slider edits _focus.Data; the lambda ignores its argument and only supplies the
            // name of the setting the slider is made for.
            screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>((SubjectiveFloatClampedWithBar<Var<float>>) Quick.Slider<WarpDriveData>(this._focus.Data, (Func<WarpDriveData, string>) (t => "ChargeRate")));
            screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>((SubjectiveFloatClampedWithBar<Var<float>>) Quick.Slider<WarpDriveData>(this._focus.Data, (Func<WarpDriveData, string>) (t => "TargetDistance")));
            screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>((SubjectiveFloatClampedWithBar<Var<float>>) Quick.Slider<WarpDriveData>(this._focus.Data, (Func<WarpDriveData, string>) (t => "MinWarpDelay")));
        }

        protected void AddCostStatTable()
        {
            this.CreateHeader(WarpStatsTab._locFile.Get("Header_CostStatistics", "Cost and volume"), new ToolTip(WarpStatsTab._locFile.Get("Header_CostStatistics_Tip", "Material cost, volume and weight stats")), InsertPosition.StartFromBottom);
            ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(4, 4);
            screenSegmentTable.SqueezeTable = true;
            // A snapshot taken now: cost, volume and weight below are baked into strings and only
            // change when the tab is rebuilt.
            WarpStatsTab.WarpStats stats = new WarpStatsTab.WarpStats(this._focus);
            // Cost and volume are rounded to whole numbers, weight to one decimal.
            StringDisplay costDisplay = StringDisplay.Quick("<<" + Rounding.R0(stats.Cost).ToString() + ">>");
            StringDisplay volumeDisplay = StringDisplay.Quick("<<" + Rounding.R0(stats.Volume).ToString() + ">>");
            StringDisplay weightDisplay = StringDisplay.Quick("<<" + Rounding.R1(stats.Weight).ToString() + ">>");
            // Unlike the three strings above, this display holds a function of the controller, so
            // the energy figure is read from the controller and rounded to two decimals when
            // evaluated rather than fixed at build time.
            SubjectiveDisplay<WarpDriveController> warpDriveControllerDisplay = new SubjectiveDisplay<WarpDriveController>(this._focus, M.m<WarpDriveController>((Func<WarpDriveController, string>) (I => "<<" + Rounding.R2(I.EnergyPerSec).ToString() + ">>")), M.m<WarpDriveController>(new ToolTip(WarpStatsTab._locFile.Get("Tab_WarpStatsTab_EnergyUse_Tip", "Battery energy used/s, when charging"))));
            this.AddDataRow(screenSegmentTable, WarpStatsTab._locFile.Get("Tab_WarpStatsTab_Cost", "Material cost"), (IInterpretter) costDisplay);
            this.AddDataRow(screenSegmentTable, WarpStatsTab._locFile.Get("Tab_WarpStatsTab_Volume", "Volume (cells occupied)"), (IInterpretter) volumeDisplay);
            this.AddDataRow(screenSegmentTable, WarpStatsTab._locFile.Get("Tab_WarpStatsTab_Weight", "Weight"), (IInterpretter) weightDisplay);
            this.AddDataRow(screenSegmentTable, WarpStatsTab._locFile.Get("Tab_WarpStatsTab_EnergyUse", "Battery energy/s"), (IInterpretter) warpDriveControllerDisplay);
        }

        protected void AddOverTimeStatsTable()
        {
            this.CreateHeader(WarpStatsTab._locFile.Get("Header_OverTimeStatistics", "Cost and volume, including energy used in X minutes"), (ToolTip) null);
            WarpStats stats = new WarpStats(this._focus);
            // One column per interval; the table width follows intervals.Count, so editing this
            // list resizes the table.
            List<int> intervals = new List<int>() { 3, 5, 10, 30, 60 };
            ScreenSegmentTable screenSegmentTable = this.CreateTableSegment(intervals.Count + 1, 5);
            screenSegmentTable.SqueezeTable = true;
            // Cells are added in order: a blank corner cell, then one heading per interval, then
            // for each of the two rows a label followed by one value per interval.
            screenSegmentTable.AddInterpretter<Empty>(new Empty());
            foreach (int minutes in intervals)
                screenSegmentTable.AddInterpretter<StringDisplay>(StringDisplay.Quick(string.Format("{0}", minutes)));
            string materialsTip = WarpStatsTab._locFile.Get("Header_OverTimeStatistics_Materials_Tip", "Total cost of the warp drive parts and energy used over X minutes");
            string volumeTip = WarpStatsTab._locFile.Get("Header_OverTimeStatistics_Volume_Tip", "Total volume occupied by the warp drive parts and energy used over X minutes");
            screenSegmentTable.AddInterpretter<StringDisplay>(StringDisplay.Quick(WarpStatsTab._locFile.Get("Header_OverTimeStatistics_Materials", "Material cost"), materialsTip));
            foreach (int interval in intervals)
            {
                // Copy of the loop value captured by the lambda below.
                int local = interval;
                // Cost for N minutes = build-time total + EnergyPerSec/5 up front +
                // N*60*EnergyPerSec/600. Example: total 1000, EnergyPerSec 10, N = 3 gives 1000 +
                // 2 + 3 = 1005. stats.Cost is fixed at build time while EnergyPerSec is read from
                // _focus on each evaluation.
                SubjectiveDisplay<WarpDriveController> warpDriveControllerDisplay = new SubjectiveDisplay<WarpDriveController>(this._focus, M.m<WarpDriveController>((Func<WarpDriveController, string>) (I => "<<" + Rounding.R0(stats.Cost + this._focus.EnergyPerSec / 5f + (float) (local * 60) * this._focus.EnergyPerSec / 600f).ToString() + ">>")), M.m<WarpDriveController>(new ToolTip(materialsTip)));
                screenSegmentTable.AddInterpretter<SubjectiveDisplay<WarpDriveController>>(warpDriveControllerDisplay);
            }
            screenSegmentTable.AddInterpretter<StringDisplay>(StringDisplay.Quick(WarpStatsTab._locFile.Get("Header_OverTimeStatistics_Volume", "Volume"), volumeTip));
            // Divides the per-minute energy term of the volume row below.
            float rateValue = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<RawResourceStoragePerVolumeAttribute>().Value;
            foreach (int interval in intervals)
            {
                int local = interval;
                // Same shape as the cost row, with divisors 50 and 600*rateValue. Example: volume
                // 40, EnergyPerSec 10, N = 3, rateValue 2 gives 40 + 0.2 + 1800/1200 = 41.7 before
                // rounding.
                SubjectiveDisplay<WarpDriveController> warpDriveControllerDisplay = new SubjectiveDisplay<WarpDriveController>(this._focus, M.m<WarpDriveController>((Func<WarpDriveController, string>) (I => "<<" + Rounding.R0(stats.Volume + this._focus.EnergyPerSec / 50f + (float) (local * 60) * this._focus.EnergyPerSec / (600f * rateValue)).ToString() + ">>")), M.m<WarpDriveController>(new ToolTip(volumeTip)));
                screenSegmentTable.AddInterpretter<SubjectiveDisplay<WarpDriveController>>(warpDriveControllerDisplay);
            }
        }

        protected void AddWarpButton()
        {
            this.CreateSpace();
            // Pressing the button asks the controller to warp, passing 5000.
            Button button = Button.Quick(WarpStatsTab._locFile.Get("Button_WarpNow", "Warp now"), new ToolTip(WarpStatsTab._locFile.Get("Button_WarpNow_Tip", "Trigger the warp drive, using all the available energy")), (Action) (() => this._focus.RequestWarp(5000f)));
            // The button is shown only while the time since the last warp exceeds the controller's
            // StabilizationTime.
            button.SetConditionalDisplayFunction((Func<bool>) (() => this._focus.LastWarpTime.Since > this._focus.StabilizationTime));
            ScreenSegmentStandard standardSegment = this.CreateStandardSegment(InsertPosition.StartFromBottom);
            standardSegment.AddInterpretter<Button>(button);
            this.CreateSpace(20);
        }

        protected void AddInfoSection()
        {
            // These three figures match the constants that divide EnergyPerSec in
            // AddOverTimeStatsTable: 600 in the per-minute term, 50 in the up-front volume term
            // and 5 in the up-front cost term.
            this.CreateStandardSegment(InsertPosition.StartFromBottom).AddInterpretter<StringDisplay>(StringDisplay.Quick(WarpStatsTab._locFile.Format("Display_EngineInfo", "Over time stats use an engine with <<{0}>> power/material, <<{1}>> power/volume\nand <<{2}>> power/material up-front cost", 600f, 50f, 5f)));
            this.CreateSpace(20);
        }

        /// <summary>
        /// Adds one row of four cells, blank, label, value, blank, so the label and value sit in
        /// the middle of the four-wide cost table.
        /// </summary>
        protected void AddDataRow(ScreenSegmentTable table, string text, IInterpretter subject)
        {
            table.AddInterpretter<Empty>(new Empty());
            table.AddInterpretter<StringDisplay>(StringDisplay.Quick(text));
            table.AddInterpretter<IInterpretter>(subject);
            table.AddInterpretter<Empty>(new Empty());
        }

        /// <summary>
        /// Totals computed once in the constructor and never updated; the tab builds a new instance
        /// on each rebuild.
        /// </summary>
        private class WarpStats
        {
            public float Cost { get; }

            public float Volume { get; }

            public float Weight { get; }

            public float EnergyPerSec { get; }

            public float EngineCost { get; }

            public float EngineVol { get; }

            public float Cost1Min { get; }

            public float Vol1Min { get; }

            public WarpStats(WarpDriveController controller)
            {
                // Starts from the controller block's own item, then adds every component on its
                // node; with no node the totals cover the controller alone. Volume is the count of
                // array positions used.
                this.Cost = controller.item.GetInventoryMaterialCostWithResources();
                this.Volume = (float) controller.item.SizeInfo.ArrayPositionsUsed;
                this.Weight = controller.item.Weight;
                if (controller.Node != null)
                {
                    // Only the first CurrentComponentCount entries of Blocks are summed.
                    for (int index = 0; index < controller.Node.ComponentList.CurrentComponentCount; ++index)
                    {
                        SeltaVel.Modding.Types.ItemDefinition itemDefinition = controller.Node.ComponentList.Blocks[index].item;
                        this.Cost += itemDefinition.GetInventoryMaterialCostWithResources();
                        this.Volume += (float) itemDefinition.SizeInfo.ArrayPositionsUsed;
                        this.Weight += itemDefinition.Weight;
                    }
                }
                // Applied after summing, so Weight is 100 times the summed item weights.
                this.Weight *= 100f;
                float rateValue = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<RawResourceStoragePerVolumeAttribute>().Value;
                this.EnergyPerSec = controller.EnergyPerSec;
                this.EngineCost = this.EnergyPerSec / 5f;
                this.EngineVol = this.EnergyPerSec / 50f;
                // 60*E/600 reduces to E/10. With EnergyPerSec 10: Cost1Min = 1, EngineCost = 2,
                // EngineVol = 0.2; Vol1Min divides Cost1Min by the storage-per-volume constant.
                this.Cost1Min = 60f * this.EnergyPerSec / 600f;
                this.Vol1Min = this.Cost1Min / rateValue;
            }
        }
    }
}
