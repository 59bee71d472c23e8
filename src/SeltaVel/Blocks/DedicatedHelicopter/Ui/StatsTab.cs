/*
 * Shows a helicopter spinner's cost, volume, weight, thrust and power figures in a console tab,
 * along with how cost and volume grow as the engine burns material over set intervals. DediStats
 * computes every number once from the spinner and its attached components. Build creates one and
 * fills a base table, an over-time table and an explanatory note from it. Selecting the tab
 * triggers a rebuild, so the figures follow the spinner's current setup.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.DedicatedHelicopter.Ui
{
	public class StatsTab : SuperScreen<HelicopterSpinner>
	{
		public static ILocFile _locFile = Loc.GetFile("Heli_StatsTab");

		public override Content Name => new Content(StatsTab._locFile.Get("Tab_Stats", "Stats"), new ToolTip(StatsTab._locFile.Get("Tab_Stats_Tip", "Cost, volume and other stats"), 200f), "stats");

		public override System.Action OnSelectTab { get; set; }
		
		public StatsTab(ConsoleWindow window, HelicopterSpinner focus) : base(window, focus)
		{
			// Rebuilding on each selection recomputes the figures, since Build always creates a
			// fresh DediStats.
			this.OnSelectTab = new System.Action(this.TriggerScreenRebuild);
		}
		
		public override void Build()
		{
			DediStats stats = this.CalculateStats();
			this.AddBaseStatTable(stats);
			this.AddOverTimeStatsTable(stats);
			this.AddInfoSection();
		}

		protected void AddBaseStatTable(DediStats stats)
		{
			this.CreateHeader(StatsTab._locFile.Get("Tab_Stats_Header", "Cost and volume stats"), new ToolTip(StatsTab._locFile.Get("Tab_Stats_Header_Tip", "Basic materials cost and volume stats"), 200f));
			// Four columns: each AddDataRow fills exactly one row with a blank cell, a label, a
			// value and a blank cell.
			var table = this.CreateTableSegment(4, 4 + (((double) stats.MaxThrust > 0.0 ? 3 : 0) + ((double) stats.MaxPower > 0.0 ? 4 : 0)));
			table.SpaceAbove = 10f;
			table.SqueezeTable = true;
			this.AddDataRow(table, StatsTab._locFile.Get("Tab_Stats_Materials", "Material cost"), Rounding.R0(stats.Cost));
			this.AddDataRow(table, StatsTab._locFile.Get("Tab_Stats_Volume", "Volume"), Rounding.R0(stats.Volume));
			this.AddDataRow(table, StatsTab._locFile.Get("Tab_Stats_Weight", "Weight"), Rounding.R0(stats.Weight));
			this.AddDataRow(table, StatsTab._locFile.Get("Tab_Stats_MaxThrust", "Maximum thrust"), Rounding.R0(stats.MaxThrust));
			this.AddDataRow(table, StatsTab._locFile.Get("Tab_Stats_MaxPower", "Maximum power use"), Rounding.R0(stats.MaxPower));
			// Float division: a zero MaxPower or Volume does not throw but gives an infinite or
			// NaN ratio.
			this.AddDataRow(table, StatsTab._locFile.Get("Tab_Stats_ThrustPerPower", "Thrust/power"), Rounding.R1(stats.MaxThrust / stats.MaxPower));
			this.AddDataRow(table, StatsTab._locFile.Get("Tab_Stats_ThrustPerVol", "Thrust/volume"), Rounding.R1(stats.MaxThrust / stats.Volume));
		}
		
		protected void AddOverTimeStatsTable(DediStats stats)
		{
			this.CreateHeader(StatsTab._locFile.Get("Header_OverTimeStatistics", "Cost and volume for X minutes, including engine and fuel"), new ToolTip(StatsTab._locFile.Get("Header_OverTimeStatistics_Tip", "Shows the total cost and volume accounting for materials burned over different intervals"), 200f));
			// Intervals in minutes. Each becomes one column, and every row loop below walks this
			// same list so its cells line up with these headers.
			List<int> minuteCounts = new List<int>()
			{
				3,
				5,
				10,
				30,
				60
			};
			ScreenSegmentTable segmentTable = this.CreateTableSegment(minuteCounts.Count + 1, 3 + (((double) stats.MaxThrust > 0.0 ? 2 : 0) + ((double) stats.MaxPower > 0.0 ? 2 : 0)));
			segmentTable.SqueezeTable = true;
			// The blank cell sits in the corner above the row labels. Every later row is one label
			// followed by one cell per interval, matching minuteCounts.Count + 1 columns.
			segmentTable.AddInterpretter(new Empty());
			using (List<int>.Enumerator enumerator = minuteCounts.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int minutes = enumerator.Current;
					segmentTable.AddInterpretter(StringDisplay.Quick(string.Format("{0}", minutes)));
				}
			}
			segmentTable.AddInterpretter(StringDisplay.Quick(StatsTab._locFile.Get("Header_OverTimeStatistics_ThrustPerMaterial", "Thrust/material")));
			using (List<int>.Enumerator enumerator = minuteCounts.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int minutes = enumerator.Current;
					// Example: with Cost 200 and MaxPower 600, PowerCost is 120 and Mat1Min is 60,
					// so the 10-minute total is 200 + 120 + 600 = 920.
					float totalCost = stats.Cost + stats.PowerCost + (float) minutes * stats.Mat1Min;
					segmentTable.AddInterpretter(StringDisplay.Quick("<<" + string.Format("{0}", Rounding.R2(stats.MaxThrust / totalCost)) + ">>"));
				}
			}
			segmentTable.AddInterpretter(StringDisplay.Quick(StatsTab._locFile.Get("Header_OverTimeStatistics_ThrustPerVolume", "Thrust/volume")));
			using (List<int>.Enumerator enumerator = minuteCounts.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int minutes = enumerator.Current;
					// Same shape as the cost total but for volume: up-front volume, plus engine
					// volume, plus the fuel storage volume used per minute times the interval.
					float totalVolume = stats.Volume + stats.PowerVolume + (float) minutes * stats.Vol1Min;
					segmentTable.AddInterpretter(StringDisplay.Quick("<<" + string.Format("{0}", Rounding.R1(stats.MaxThrust / totalVolume)) + ">>"));
				}
			}
			segmentTable.AddInterpretter(StringDisplay.Quick(StatsTab._locFile.Get("Header_OverTimeStatistics_Materials", "Material cost")));
			using (List<int>.Enumerator enumerator = minuteCounts.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int minutes = enumerator.Current;
					float totalCost = stats.Cost + stats.PowerCost + (float) minutes * stats.Mat1Min;
					segmentTable.AddInterpretter(StringDisplay.Quick("<<" + string.Format("{0}", Rounding.R0(totalCost)) + ">>"));
				}
			}
			segmentTable.AddInterpretter(StringDisplay.Quick(StatsTab._locFile.Get("Header_OverTimeStatistics_Volume", "Volume")));
			using (List<int>.Enumerator enumerator = minuteCounts.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int minutes = enumerator.Current;
					float totalVolume = stats.Volume + stats.PowerVolume + (float) minutes * stats.Vol1Min;
					segmentTable.AddInterpretter(StringDisplay.Quick("<<" + string.Format("{0}", Rounding.R1(totalVolume)) + ">>"));
				}
			}
		}

		private void AddInfoSection()
		{
			this.CreateSpace();
			ScreenSegmentStandard segmentStandard = this.CreateStandardSegment();
			// These three figures match the divisors DediStats uses for material per second,
			// engine volume and engine cost; if one changes there, it must change here too.
			segmentStandard.AddInterpretter(StringDisplay.Quick(StatsTab._locFile.Format("Display_EngineInfo", "Over time stats use an engine with <<{0}>> power/material, <<{1}>> power/volume\nand <<{2}>> power/material up-front cost", new object[3]
			{
				600f,
				50f,
				5f
			})));
			this.CreateSpace(20);
		}
		
		protected DediStats CalculateStats() => new DediStats(this._focus);

		/// <summary>
		/// The value is formatted with default float formatting, so rounding is up to the caller,
		/// as AddBaseStatTable does with Rounding.
		/// </summary>
		protected void AddDataRow(ScreenSegmentTable table, string text, float value, string postFix = "")
		{
			table.AddInterpretter(new Empty());
			table.AddInterpretter(StringDisplay.Quick(text));
			table.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}{1}>>", value, postFix)));
			table.AddInterpretter(new Empty());
		}

		/// <summary>
		/// Snapshot of the spinner's figures taken at construction; every value is read-only
		/// afterwards.
		/// </summary>
		protected class DediStats
		{
			public float Cost { get; }

			public float Volume { get; }

			public float Weight { get; }

			public float MaxThrust { get; }

			public float MaxPower { get; }

			public float MaxMatPerSec { get; }

			public float PowerCost { get; }

			public float PowerVolume { get; }

			public float Mat1Min { get; }

			public float Vol1Min { get; }

			public DediStats(HelicopterSpinner dedi)
			{
				// Totals start with the spinner itself and then add each component in the node's
				// list up to its current count; without a node, only the spinner counts.
				this.Cost = dedi.item.GetInventoryMaterialCostWithResources();
				this.Volume = (float) dedi.item.SizeInfo.ArrayPositionsUsed;
				this.Weight = dedi.item.Weight;
				HeliSpinnerNode node = dedi.Node;
				if (node != null)
				{
					for (int index = 0; index < node.ComponentList.CurrentComponentCount; ++index)
					{
						this.Cost += node.ComponentList.Blocks[index].item.GetInventoryMaterialCostWithResources();
						this.Volume += node.ComponentList.Blocks[index].item.SizeInfo.ArrayPositionsUsed;
						this.Weight += node.ComponentList.Blocks[index].item.Weight;
					}
				}
				this.Weight *= 100;
				float storagePerVolume = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<RawResourceStoragePerVolumeAttribute>().Value;
				// Example: MotorFactor 0.5 and a blade lift product of 2 give MaxThrust 30 × 1.5 ×
				// 2 = 90; with AssemblyMass 40, MaxPower is |0.5 × 40 × 30| = 600.
				float effectiveLift = dedi.BladeEfficacy.ToUse * HelicopterBladeAlwaysRelative.lift;
				this.MaxThrust = 30f * (1f + (float) (Var<float>) dedi.P.MotorFactor) * effectiveLift;
				this.MaxPower = Mathf.Abs((float) (Var<float>) dedi.P.MotorFactor * dedi.AssemblyMass * 30f);
				// Derived from MaxPower: material per second at 600 power per material, engine
				// cost at 5 and engine volume at 50; with MaxPower 600 these come to 1, 120 and
				// 12.
				this.MaxMatPerSec = this.MaxPower / 600f;
				this.PowerCost = this.MaxPower / 5f;
				this.PowerVolume = this.MaxPower / 50f;
				this.Mat1Min = this.MaxMatPerSec * 60f;
				// Per-minute fuel volume divides the minute's material by the raw resource one
				// volume unit stores; for example, 60 material at 20 per volume is 3.
				this.Vol1Min = this.MaxMatPerSec * 60f / storagePerVolume;
			}
		}
	}
}
