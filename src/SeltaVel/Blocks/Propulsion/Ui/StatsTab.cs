/*
 * Builds the stats tab of a propulsion block's console: cost, volume, weight, thrust and power
 * figures, plus ratios that also count an assumed engine and the materials burned over set times.
 * Build takes one PropulsionStats snapshot from the focus block and passes it to the base table
 * and then the over-time table, before adding the info text. Because selecting the tab triggers a
 * rebuild, the snapshot is taken again each time the tab is opened. The assumed engine comes from
 * fixed ratios in PropulsionStats, and the info section shows the same three numbers.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Propulsion.Ui
{
  public class StatsTab : SuperScreen<BlockWithPropulsion>
  {
    public static ILocFile _locFile = Loc.GetFile("Propulsion_StatsTab");

    public override Content Name => new Content(_locFile.Get("Tab_Stats", "Stats"), new ToolTip(_locFile.Get("Tab_Stats_Tip", "Cost, volume and other stats")), "stats");
    public override Action OnSelectTab { get; set; }

    /// <summary>
    /// Hooking selection to TriggerScreenRebuild makes Build run again, so the figures follow any
    /// change to the block since the tab was last shown.
    /// </summary>
    public StatsTab(ConsoleWindow window, BlockWithPropulsion focus)
      : base(window, focus) => OnSelectTab = new Action(TriggerScreenRebuild);

    public override void Build()
    {
      PropulsionStats stats = CalculateStats();
      AddBaseStatTable(stats);
      AddOverTimeStatsTable(stats);
      AddInfoSection();
    }

    protected void AddBaseStatTable(PropulsionStats stats)
    {
      CreateHeader(_locFile.Get("Tab_Stats_Header", "Cost and volume stats"), new ToolTip(_locFile.Get("Tab_Stats_Header_Tip", "Basic materials cost and volume stats")));
      // Four columns match the four cells AddDataRow adds per row; the row count is 4, plus 3 when
      // thrust is positive, plus 4 when power is positive, so thrust 100 and power 0 give 7.
      var table = CreateTableSegment(4, 4 + (stats.MaxThrust > 0.0 ? 3 : 0) + (stats.MaxPower > 0.0 ? 4 : 0));
      table.SpaceAbove = 10f;
      table.SqueezeTable = true;
      AddDataRow(table, _locFile.Get("Tab_Stats_Materials", "Material cost"), Rounding.R0(stats.Cost));
      AddDataRow(table, _locFile.Get("Tab_Stats_Volume", "Volume"), Rounding.R0(stats.Volume));
      AddDataRow(table, _locFile.Get("Tab_Stats_Weight", "Weight"), Rounding.R0(stats.Weight));
      AddDataRow(table, _locFile.Get("Tab_Stats_MaxThrust", "Maximum thrust"), Rounding.R0(stats.MaxThrust));
      AddDataRow(table, _locFile.Get("Tab_Stats_MaxPower", "Maximum power use"), Rounding.R0(stats.MaxPower));
      // With float division a zero MaxPower yields Infinity, or NaN when thrust is also zero,
      // rather than an exception.
      AddDataRow(table, _locFile.Get("Tab_Stats_ThrustPerPower", "Thrust/power"), Rounding.R1(stats.MaxThrust / stats.MaxPower));
      AddDataRow(table, _locFile.Get("Tab_Stats_ThrustPerVol", "Thrust/volume"), Rounding.R1(stats.MaxThrust / stats.Volume));
    }

    protected void AddOverTimeStatsTable(PropulsionStats stats)
    {
      CreateHeader(_locFile.Get("Header_OverTimeStatistics", "Cost and volume, including an engine and materials burned over X minutes"));
      // Time points in minutes; each one adds a column after the empty label column, giving
      // minuteColumns.Count + 1 columns.
      var minuteColumns = new List<int>() { 3, 5, 10, 30, 60 };
      // Five rows: the minute labels, then the thrust/material, thrust/volume, material cost and
      // volume rows, each filling one cell per column.
      var screenSegmentTable = CreateTableSegment(minuteColumns.Count + 1, 5);
      screenSegmentTable.SqueezeTable = true;
      // Fills the top-left cell so each minute label sits over its own value column.
      screenSegmentTable.AddInterpretter(new Empty());
      foreach (int val in minuteColumns)
        screenSegmentTable.AddInterpretter(StringDisplay.Quick(string.Format("{0}", val)));
      var thrustPerMaterialTip = _locFile.Get("Header_OverTimeStatistics_ThrustPerMaterial_Tip", "Thrust, divided by the summed cost of the propulsion component, engine parts and materials burned over X minutes");
      screenSegmentTable.AddInterpretter(StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_ThrustPerMaterial", "Thrust/material"), thrustPerMaterialTip));
      foreach (int minutes in minuteColumns)
      {
        // Component cost plus engine cost plus materials burned; for example cost 100, engine 20
        // and 12 per minute give 100 + 20 + 120 = 240 at 10 minutes, and thrust 480 shows 2.00.
        float totalCost = stats.Cost + stats.EngineCost + (minutes * stats.Mat1Min);
        screenSegmentTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R2(stats.MaxThrust / totalCost)), thrustPerMaterialTip));
      }
      var thrustPerVolumeTip = _locFile.Get("Header_OverTimeStatistics_ThrustPerVolume_Tip", "Thrust, divided by the summed volume of the propulsion component, engine parts and materials burned over X minutes");
      screenSegmentTable.AddInterpretter(StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_ThrustPerVolume", "Thrust/volume"), thrustPerVolumeTip));
      foreach (int minutes in minuteColumns)
      {
        // Same sum in volume terms: volume 8, engine volume 2 and 0.5 per minute give 8 + 2 + 15 =
        // 25 at 30 minutes.
        float totalVolume = stats.Volume + stats.EngineVolume + (minutes * stats.Vol1Min);
        screenSegmentTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R1(stats.MaxThrust / totalVolume)), thrustPerVolumeTip));
      }
      var materialCostTip = _locFile.Get("Header_OverTimeStatistics_Materials_Tip", "Total cost of the propulsion component, engine parts and materials burned over X minutes");
      screenSegmentTable.AddInterpretter(StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_Materials", "Material cost"), materialCostTip));
      foreach (int minutes in minuteColumns)
      {
        float totalCost = stats.Cost + stats.EngineCost + (minutes * stats.Mat1Min);
        screenSegmentTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R0(totalCost)), materialCostTip));
      }
      var volumeTip = _locFile.Get("Header_OverTimeStatistics_Volume_Tip", "Total volume occupied by the propulsion component, engine parts and materials burned over X minutes");
      screenSegmentTable.AddInterpretter(StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_Volume", "Volume"), volumeTip));
      foreach (int minutes in minuteColumns)
      {
        float totalVolume = stats.Volume + stats.EngineVolume + (minutes * stats.Vol1Min);
        screenSegmentTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R1(totalVolume)), volumeTip));
      }
    }

    private void AddInfoSection()
    {
      CreateSpace();
      var screenSegmentStandard = CreateStandardSegment();
      // The 600, 50 and 5 must stay equal to the divisors in PropulsionStats, or the text will
      // describe a different engine than the one the figures use.
      screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_EngineInfo", "Over time stats use an engine with <<{0}>> power/material, <<{1}>> power/volume\nand <<{2}>> power/material up-front cost", 600f, 50f, 5f)));
      CreateSpace(20);
    }

    protected PropulsionStats CalculateStats() => new PropulsionStats(_focus);

    /// <summary>
    /// Adds one row as four cells (blank, label, value, blank), so it only lines up in a
    /// four-column table; postFix is placed inside the highlight markers after the value.
    /// </summary>
    protected void AddDataRow(ScreenSegmentTable table, string text, float value, string postFix = "")
    {
      table.AddInterpretter(new Empty());
      table.AddInterpretter(StringDisplay.Quick(text));
      table.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}{1}>>", value, postFix)));
      table.AddInterpretter(new Empty());
    }

    /// <summary>
    /// Read-only figures fixed in the constructor; the engine and per-minute values all derive from
    /// MaxPower.
    /// </summary>
    protected class PropulsionStats
    {
      public float Cost { get; }
      public float Volume { get; }
      public float Weight { get; }
      public float MaxThrust { get; }
      public float MaxPower { get; }
      public float MaxMatPerSec { get; }
      public float EngineCost { get; }
      public float EngineVolume { get; }
      public float Mat1Min { get; }
      public float Vol1Min { get; }

      public PropulsionStats(BlockWithPropulsion propulsion)
      {
        Cost = propulsion.item.GetInventoryMaterialCostWithResources();
        Volume = propulsion.item.SizeInfo.ArrayPositionsUsed;
        Weight = propulsion.item.Weight;
        // The weight shown is the item weight scaled by 100.
        Weight *= 100f;
        float storagePerVolume = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<RawResourceStoragePerVolumeAttribute>().Value;
        // The absolute PowerScale keeps thrust non-negative even when the scale is negative.
        MaxThrust = propulsion.MaxThrust * Mathf.Abs((float)propulsion.Propulsion.PowerScale);
        MaxPower = propulsion.Power.PowerUsePerFixedStep;
        // With power 1200: 2 material per second, engine cost 240, engine volume 24, 120 material
        // per minute, and a per-minute volume of 120 divided by the storage constant.
        MaxMatPerSec = MaxPower / 600f;
        EngineCost = MaxPower / 5f;
        EngineVolume = MaxPower / 50f;
        Mat1Min = MaxMatPerSec * 60f;
        Vol1Min = (MaxMatPerSec * 60f) / storagePerVolume;
      }
    }
  }
}
