/*
 * Builds a console tab that averages a steam system's recorded output and material use, then
 * projects its cost and volume over a range of minutes. Build stamps the rebuild time and then
 * adds a time ticker, a drop-down data-source selector and the stat tables, in that order. Picking
 * a drop-down item changes DataType and triggers a rebuild. AddStatTables calls one of two Update
 * methods, which fill five shared per-second average fields. It then splits the system's total
 * cost, volume and material rate among power, energy and thrust by each one's share of a combined
 * output.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamOverTimeStatsTab : SuperScreen<SteamStats>
	{
		/// <summary>
		/// Tab title and tooltip come from the shared localisation file, with the English text as
		/// the fallback.
		/// </summary>
		public override Content Name
		{
			get
			{
				return new Content(SteamOverTimeStatsTab._locFile.Get("Tab_StatsOverTimeTab", "Performance over time", true), new ToolTip(SteamOverTimeStatsTab._locFile.Get("Tab_StatsOverTimeTab_Tip", "Actual performance statistics for the entire steam system, averaged over various time periods", true), 200f), "steamengineaverages");
			}
		}

		/// <summary>
		/// Runs once for all instances. It builds the shared drop-down, reads the storage constant,
		/// and loads the localisation file. The file must be assigned before SetItems, because the
		/// item texts are read from it.
		/// </summary>
		static SteamOverTimeStatsTab()
		{
			SteamOverTimeStatsTab._dataTypeDropDown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
			// Read once from the configured constants; AddStatTables divides the material rate by
			// this value to get a volume rate.
			SteamOverTimeStatsTab._tankCapacity = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<RawResourceStoragePerVolumeAttribute>().Value;
			SteamOverTimeStatsTab._locFile = Loc.GetFile("SteamEngines_Tab_StatsOverTimeTab");
			// The ObjectForAction values 0 and 1 are the DataType values that the drop-down's
			// getter compares against and its setter writes.
			SteamOverTimeStatsTab._dataTypeDropDown.SetItems(new DropDownMenuAltItem<int>[]
			{
				new DropDownMenuAltItem<int>
				{
					// The literal 5 in these texts must stay equal to SECOND_COUNT, which sets how
					// many samples are actually averaged.
					Name = SteamOverTimeStatsTab._locFile.Format("SteamStats_DropDown_LastXSeconds", "Use data from the last {0} seconds", 5),
					ToolTip = SteamOverTimeStatsTab._locFile.Format("SteamStats_DropDown_LastXSeconds_Tip", "Use steam performance data from the last {0} seconds to calculate expected performance", 5),
					ObjectForAction = 0
				},
				new DropDownMenuAltItem<int>
				{
					Name = SteamOverTimeStatsTab._locFile.Get("SteamStats_DropDown_AllTime", "Use all data since recording started", true),
					ToolTip = SteamOverTimeStatsTab._locFile.Get("SteamStats_DropDown_AllTime_Tip", "Uses all data available to calculate averages. Data is reset when the vehicle is pulled out of play or a steam block is built/permanently removed", true),
					ObjectForAction = 1
				}
			});
		}

		public SteamOverTimeStatsTab(ConsoleWindow window, SteamStats focus) : base(window, focus)
		{
		}

		/// <summary>
		/// The tab rebuilds when the tracker's second index is 1 more than a multiple of 5 and more
		/// than 3 game seconds have passed since the last Build. This runs every frame, so the
		/// 3-second guard stops repeat rebuilds while the index stays the same. For example, index
		/// 6 triggers one rebuild, and later frames at 6 are blocked until index 11.
		/// </summary>
		public override void LateUpdateWhenActive()
		{
			if (this._focus.TimeTracker.SecondIndex % 5 == 1 && GameTimer.Instance.GameTime - this._lastUpdate > 3f)
			{
				this.TriggerScreenRebuild();
			}
		}

		public override void Build()
		{
			// Stamped first, so the 3-second guard in LateUpdateWhenActive counts from this
			// rebuild.
			this._lastUpdate = GameTimer.Instance.GameTime;
			this.AddTimeTicker();
			this.AddTableSelector();
			this.AddStatTables();
		}

		protected void AddTimeTicker()
		{
			// Four columns by one row; AddDataRow fills exactly those four cells.
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(4, 1);
			screenSegmentTable.SpaceAbove = 20f;
			screenSegmentTable.SpaceBelow = 0f;
			screenSegmentTable.SqueezeTable = true;
			// The elapsed time is game time minus the tracker's TimeStarted, rounded to whole
			// seconds.
			this.AddDataRow(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Tab_StatsOverTimeTab_TimeSinceStarted", "Time since data collection started", true), new SubjectiveDisplay<SteamStats>(this._focus, M.m<SteamStats>((SteamStats I) => string.Format("<<{0}s>>", Rounding.R0(GameTimer.Instance.GameTime - I.TimeTracker.TimeStarted))), M.m<SteamStats>(new ToolTip(SteamOverTimeStatsTab._locFile.Get("Tab_StatsOverTimeTab_TimeSinceStarted_Tip", "Time is reset when construct is pulled out of play, or when steam parts are permanently added/removed", true), 200f))));
		}

		protected void AddTableSelector()
		{
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(3, 1);
			screenSegmentTable.SpaceAbove = 10f;
			screenSegmentTable.SpaceBelow = 0f;
			screenSegmentTable.SqueezeTable = false;
			// The first delegate marks the item equal to DataType as selected. The second stores
			// the chosen value and rebuilds, so the tables are recomputed from the other data
			// source.
			DropDown<SteamOverTimeStatsTab, int> interpretter = new DropDown<SteamOverTimeStatsTab, int>(this, SteamOverTimeStatsTab._dataTypeDropDown, delegate(SteamOverTimeStatsTab I, int f)
			{
				return I.DataType == f;
			}, delegate(SteamOverTimeStatsTab I, int f)
			{
				I.DataType = f;
				I.TriggerScreenRebuild();
			});
			// The empty cells on both sides keep the drop-down in the middle column of the three.
			screenSegmentTable.AddInterpretter(new Empty());
			screenSegmentTable.AddInterpretter(interpretter);
			screenSegmentTable.AddInterpretter(new Empty());
		}

		/// <summary>
		/// Used when no seconds of data were found, or when both combined output and material use
		/// are near zero.
		/// </summary>
		protected void AddNoDataRow()
		{
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(3, 1);
			screenSegmentTable.SpaceAbove = 0f;
			screenSegmentTable.SpaceBelow = 0f;
			screenSegmentTable.SqueezeTable = true;
			screenSegmentTable.AddInterpretter(new Empty());
			screenSegmentTable.AddInterpretter(StringDisplay.Quick(SteamOverTimeStatsTab._locFile.Get("Tab_StatsOverTimeTab_NoDataAvailable", "No data available", true)));
			screenSegmentTable.AddInterpretter(new Empty());
		}

		protected void AddStatTables()
		{
			if (this.DataType == 0)
			{
				base.CreateHeader(SteamOverTimeStatsTab._locFile.Format("Header_LastXSecAverage", "Average input and output in the past {0} seconds", 5), new ToolTip(SteamOverTimeStatsTab._locFile.Format("Header_LastXSecAverage_Tip", "Material use/sec, power and thrust output in the past {0} seconds", 5), 200f), InsertPosition.AtStart);
			}
			else
			{
				base.CreateHeader(SteamOverTimeStatsTab._locFile.Get("Header_AllTimeAverage", "Average input and output since recording started", true), new ToolTip(SteamOverTimeStatsTab._locFile.Get("Header_AllTimeAverage_Tip", "Material use/sec, power and thrust output since data recording started", true), 200f), InsertPosition.AtStart);
			}
			// These are the system's fixed cost and volume. The projections below add burned
			// material on top of them.
			float totalCost = this._focus.TotalCost;
			float totalVolume = this._focus.TotalVolume;
			// Returns the number of seconds behind the averages. The last-seconds path always
			// returns SECOND_COUNT, so only the all-time path can return 0.
			int dataPoints = (this.DataType == 0) ? this.UpdateDataForLastXSeconds() : this.UpdateDataForAllTime();
			if (dataPoints == 0)
			{
				this.AddNoDataRow();
				return;
			}
			float materialPerMinute = this._materialPerSec * 60f;
			// For example, 2 material/sec gives 120 per minute, which is then divided by the
			// storage constant to get a volume per minute.
			float volumePerMinute = materialPerMinute / SteamOverTimeStatsTab._tankCapacity;
			// Thrust produced per unit of kinetic energy the propellers used. It is 0 when the
			// propellers used nothing, which avoids a division by zero.
			float thrustEfficiency = (this._thrustKineticUsed == 0f) ? 0f : (this._thrustOutput / this._thrustKineticUsed);
			// Power and energy are scaled by that ratio so they can be added to thrust. When the
			// ratio is 0, the factor 1 leaves them unscaled.
			float powerEquivalent = this._powerOutput * ((thrustEfficiency == 0f) ? 1f : thrustEfficiency);
			float energyEquivalent = this._energyOutput * ((thrustEfficiency == 0f) ? 1f : thrustEfficiency);
			float totalEquivalent = powerEquivalent + energyEquivalent + this._thrustOutput;
			// With no output and no material use there is nothing to split, so the no-data row is
			// shown instead.
			if (totalEquivalent < 0.0001f && this._materialPerSec < 0.0001f)
			{
				this.AddNoDataRow();
				return;
			}
			// Each share is clamped to 0..1. For example, thrust 60 from 120 kinetic gives a ratio
			// of 0.5, so power 40 and energy 40 both become 20. The total is 100, giving shares of
			// 0.2, 0.2 and 0.6. A total cost of 1000 then splits into 200, 200 and 600.
			float powerShare = Mathf.Clamp01(powerEquivalent / totalEquivalent);
			float energyShare = Mathf.Clamp01(energyEquivalent / totalEquivalent);
			float thrustShare = Mathf.Clamp01(this._thrustOutput / totalEquivalent);
			float powerCost = totalCost * powerShare;
			float energyCost = totalCost * energyShare;
			float thrustCost = totalCost * thrustShare;
			float powerVolume = totalVolume * powerShare;
			float energyVolume = totalVolume * energyShare;
			float thrustVolume = totalVolume * thrustShare;
			float powerMaterialPerMinute = materialPerMinute * powerShare;
			float energyMaterialPerMinute = materialPerMinute * energyShare;
			float thrustMaterialPerMinute = materialPerMinute * thrustShare;
			float powerVolumePerMinute = volumePerMinute * powerShare;
			float energyVolumePerMinute = volumePerMinute * energyShare;
			float thrustVolumePerMinute = volumePerMinute * thrustShare;
			// Three rows per output type that is present; the extra row in the table below is the
			// material-use row.
			int rows = ((this._powerOutput > 0f) ? 3 : 0) + ((this._energyOutput > 0f) ? 3 : 0) + ((this._thrustOutput > 0f) ? 3 : 0);
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(4, 1 + rows);
			screenSegmentTable.SqueezeTable = true;
			this.AddDataRowWithValue(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_MatPerSec", "Material use/sec", true), Rounding.R1(this._materialPerSec));
			if (this._powerOutput > 0.001f)
			{
				this.AddDataRowWithValue(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_PowerOutput", "Power output", true), Rounding.R1(this._powerOutput));
				// Per-volume divides by this output's share of volume. Per-material divides by the
				// material per second attributed to it through its share.
				this.AddDataRowWithValue(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_PowerPerVol", "Power/volume", true), Rounding.R1(this._powerOutput / powerVolume));
				this.AddDataRowWithValue(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_PowerPerMat", "Power/material burned", true), Rounding.R1(this._powerOutput / (this._materialPerSec * powerShare)));
			}
			if (this._energyOutput > 0.001f)
			{
				this.AddDataRowWithValue(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_EnergyOutput", "Energy output", true), Rounding.R1(this._energyOutput));
				this.AddDataRowWithValue(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_EnergyPerVol", "Energy/volume", true), Rounding.R1(this._energyOutput / energyVolume));
				this.AddDataRowWithValue(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_EnergyPerMat", "Energy/material burned", true), Rounding.R1(this._energyOutput / (this._materialPerSec * energyShare)));
			}
			if (this._thrustOutput > 0.001f)
			{
				this.AddDataRowWithValue(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_ThrustOutput", "Thrust output", true), Rounding.R1(this._thrustOutput));
				this.AddDataRowWithValue(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_ThrustPerVol", "Thrust/volume", true), Rounding.R1(this._thrustOutput / thrustVolume));
				this.AddDataRowWithValue(screenSegmentTable, SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_ThrustPerMat", "Thrust/material burned", true), Rounding.R1(this._thrustOutput / (this._materialPerSec * thrustShare)));
			}
			if (this.DataType == 0)
			{
				base.CreateHeader(SteamOverTimeStatsTab._locFile.Format("Header_LastXSecStatistics", "Cost and volume over time, based on the last {0} seconds", 5), new ToolTip(SteamOverTimeStatsTab._locFile.Format("Header_LastXSecStatistics_Tip", "Expected output and cost, based on the average of the last {0} seconds", 5), 200f), InsertPosition.AtStart);
			}
			else
			{
				base.CreateHeader(SteamOverTimeStatsTab._locFile.Get("Header_AllTimeStatistics", "Cost and volume over time, based on all available data", true), new ToolTip(SteamOverTimeStatsTab._locFile.Get("Header_AllTimeStatistics_Tip", "Expected output and cost, based on all data collected since recording started", true), 200f), InsertPosition.AtStart);
			}
			// Two rows per present output, plus the header row and the two total rows, give the 3
			// + intervalRows rows of the table below.
			int intervalRows = ((this._powerOutput > 0f) ? 2 : 0) + ((this._energyOutput > 0f) ? 2 : 0) + ((this._thrustOutput > 0f) ? 2 : 0);
			// Durations in minutes. They become the column headers, and the table gets one extra
			// column for the row labels.
			List<int> intervals = new List<int>
			{
				3,
				5,
				10,
				30,
				60
			};
			ScreenSegmentTable averagesTable = base.CreateTableSegment(intervals.Count + 1, 3 + intervalRows);
			averagesTable.SqueezeTable = true;
			// Fills the top-left corner so the interval headers line up over the value columns.
			averagesTable.AddInterpretter(new Empty());
			foreach (int interval in intervals)
			{
				averagesTable.AddInterpretter(StringDisplay.Quick(interval.ToString()));
			}
			if (this._powerOutput > 0f)
			{
				string powerPerMaterialTip = SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_PowerPerMaterial_Tip", "Power output, divided by the summed cost of the engine parts and materials burned over X minutes", true);
				string powerPerVolumeTip = SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_PowerPerVolume_Tip", "Power output, divided by the summed volume of the engine parts and materials burned over X minutes", true);
				averagesTable.AddInterpretter(StringDisplay.Quick(SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_PowerPerMaterial", "Power/material", true), powerPerMaterialTip));
				foreach (int minutes in intervals)
				{
					// Cost after N minutes is this output's share of fixed cost plus N times its
					// share of material per minute. For example, 200 + 10 × 24 = 440 at 10
					// minutes, and power 40 then shows about 0.09.
					float cost = powerCost + minutes * powerMaterialPerMinute;
					averagesTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R2(this._powerOutput / cost)), powerPerMaterialTip));
				}
				averagesTable.AddInterpretter(StringDisplay.Quick(SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_PowerPerVolume", "Power/volume", true), powerPerVolumeTip));
				foreach (int minutes in intervals)
				{
					// Volume grows the same way: the share of fixed volume plus N minutes of this
					// output's volume per minute.
					float volume = powerVolume + minutes * powerVolumePerMinute;
					averagesTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R1(this._powerOutput / volume)), powerPerVolumeTip));
				}
			}
			if (this._energyOutput > 0f)
			{
				string energyPerMaterialTip = SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_EnergyPerMaterial_Tip", "Energy output, divided by the summed cost of the engine parts and materials burned over X minutes", true);
				string energyPerVolumeTip = SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_EnergyPerVolume_Tip", "Energy output, divided by the summed volume of the engine parts and materials burned over X minutes", true);
				averagesTable.AddInterpretter(StringDisplay.Quick(SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_EnergyPerMaterial", "Energy/material", true), energyPerMaterialTip));
				foreach (int minutes in intervals)
				{
					float cost = energyCost + minutes * energyMaterialPerMinute;
					averagesTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R2(this._energyOutput / cost)), energyPerMaterialTip));
				}
				averagesTable.AddInterpretter(StringDisplay.Quick(SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_EnergyPerVolume", "Energy/volume", true), energyPerVolumeTip));
				foreach (int minutes in intervals)
				{
					float volume = energyVolume + minutes * energyVolumePerMinute;
					averagesTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R1(this._energyOutput / volume)), energyPerVolumeTip));
				}
			}
			if (this._thrustOutput > 0f)
			{
				string thrustPerMaterialTip = SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_ThrustPerMaterial_Tip", "Thrust output, divided by the summed cost of the engine parts and materials burned over X minutes", true);
				string thrustPerVolumeTip = SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_ThrustPerVolume_Tip", "Thrust output, divided by the summed volume of the engine parts and materials burned over X minutes", true);
				averagesTable.AddInterpretter(StringDisplay.Quick(SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_ThrustPerMaterial", "Thrust/material", true), thrustPerMaterialTip));
				foreach (int minutes in intervals)
				{
					float cost = thrustCost + minutes * thrustMaterialPerMinute;
					averagesTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R2(this._thrustOutput / cost)), thrustPerMaterialTip));
				}
				averagesTable.AddInterpretter(StringDisplay.Quick(SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_ThrustPerVolume", "Thrust/volume", true), thrustPerVolumeTip));
				foreach (int minutes in intervals)
				{
					float volume = thrustVolume + minutes * thrustVolumePerMinute;
					averagesTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R1(this._thrustOutput / volume)), thrustPerVolumeTip));
				}
			}
			// The total rows use the unsplit cost, volume and rates, so they cover all outputs
			// together.
			string materialCostTip = SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_Materials_Tip", "Total cost of the engine parts and materials burned over X minutes", true);
			string volumeTip = SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_Volume_Tip", "Total volume occupied by the engine parts and materials burned over X minutes", true);
			averagesTable.AddInterpretter(StringDisplay.Quick(SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_Materials", "Material cost", true), materialCostTip));
			foreach (int minutes in intervals)
			{
				// For example, a cost of 1000 with 120 material per minute gives 1000 + 3 × 120 =
				// 1360 in the 3-minute column.
				float cost = totalCost + minutes * materialPerMinute;
				averagesTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R0(cost)), materialCostTip));
			}
			averagesTable.AddInterpretter(StringDisplay.Quick(SteamOverTimeStatsTab._locFile.Get("Header_SteamAverages_Volume", "Volume", true), volumeTip));
			foreach (int minutes in intervals)
			{
				float volume = totalVolume + minutes * volumePerMinute;
				averagesTable.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R0(volume)), volumeTip));
			}
			// The reset button appears only when DataType is exactly 1. It calls RequestReset on
			// the focused stats.
			if (this.DataType == 1)
			{
				ScreenSegmentTable resetTable = base.CreateTableSegment(3, 1);
				resetTable.SpaceAbove = 30f;
				resetTable.SpaceBelow = 0f;
				resetTable.SqueezeTable = false;
				resetTable.AddInterpretter(new Empty());
				resetTable.AddInterpretter(Button.Quick(SteamOverTimeStatsTab._locFile.Get("Button_ResetStats", "Reset stats", true), new ToolTip(SteamOverTimeStatsTab._locFile.Get("Button_ResetStats_Tip", "Reset all stats gathered so far on this system", true), 200f), delegate()
				{
					this._focus.RequestReset();
				}));
				resetTable.AddInterpretter(new Empty());
			}
		}

		/// <summary>
		/// Formats the value into the same marked string form used by the other value cells, then
		/// hands it to AddDataRow.
		/// </summary>
		protected void AddDataRowWithValue(ScreenSegmentTable table, string text, object value)
		{
			this.AddDataRow(table, text, StringDisplay.Quick(string.Format("<<{0}>>", value)));
		}

		/// <summary>
		/// Adds four cells (empty, label, value, empty), matching the four-column tables this is
		/// used with.
		/// </summary>
		protected void AddDataRow(ScreenSegmentTable table, string text, IInterpretter subject)
		{
			table.AddInterpretter(new Empty());
			table.AddInterpretter(StringDisplay.Quick(text));
			table.AddInterpretter(subject);
			table.AddInterpretter(new Empty());
		}

		/// <summary>
		/// Sums the first SECOND_COUNT entries of each Last5Seconds buffer and divides by
		/// SECOND_COUNT, giving per-second averages. Generator and turbine energy are both added
		/// into the energy total. Each buffer needs at least SECOND_COUNT entries.
		/// </summary>
		protected int UpdateDataForLastXSeconds()
		{
			this._materialPerSec = 0f;
			this._powerOutput = 0f;
			this._energyOutput = 0f;
			this._thrustOutput = 0f;
			this._thrustKineticUsed = 0f;
			for (int i = 0; i < SteamOverTimeStatsTab.SECOND_COUNT; i++)
			{
				this._materialPerSec += this._focus.BoilerMatsBurned.Last5Seconds[i];
				this._powerOutput += this._focus.GearboxPowerCreated.Last5Seconds[i];
				this._energyOutput += this._focus.GeneratorEnergyCreated.Last5Seconds[i];
				this._energyOutput += this._focus.TurbineEnergyCreated.Last5Seconds[i];
				this._thrustOutput += this._focus.PropellerThrustCreated.Last5Seconds[i];
				this._thrustKineticUsed += this._focus.PropellerEnergyUsed.Last5Seconds[i];
			}
			this._materialPerSec /= SteamOverTimeStatsTab.SECOND_COUNT;
			this._powerOutput /= SteamOverTimeStatsTab.SECOND_COUNT;
			this._energyOutput /= SteamOverTimeStatsTab.SECOND_COUNT;
			this._thrustOutput /= SteamOverTimeStatsTab.SECOND_COUNT;
			this._thrustKineticUsed /= SteamOverTimeStatsTab.SECOND_COUNT;
			return SteamOverTimeStatsTab.SECOND_COUNT;
		}

		/// <summary>
		/// Averages all recorded buckets: 60 minute sums followed by 60 second sums, with each
		/// total divided by the number of seconds counted.
		/// </summary>
		protected int UpdateDataForAllTime()
		{
			int seconds = 0;
			this._materialPerSec = 0f;
			this._powerOutput = 0f;
			this._energyOutput = 0f;
			this._thrustOutput = 0f;
			this._thrustKineticUsed = 0f;
			int minuteIndex = 0;
			while (minuteIndex < 60)
			{
				// A bucket counts only if the boiler's entry is zero or more. The other streams
				// are summed for the same bucket based on the boiler's check alone.
				if (this._focus.BoilerMatsBurned.MinuteSums[minuteIndex] >= 0f)
				{
					// Each minute bucket adds 60 seconds. For example, 3 counted minutes and 20
					// counted seconds give 200 seconds.
					seconds += 60;
					this._materialPerSec += this._focus.BoilerMatsBurned.MinuteSums[minuteIndex];
					this._powerOutput += this._focus.GearboxPowerCreated.MinuteSums[minuteIndex];
					this._energyOutput += this._focus.GeneratorEnergyCreated.MinuteSums[minuteIndex];
					this._energyOutput += this._focus.TurbineEnergyCreated.MinuteSums[minuteIndex];
					this._thrustOutput += this._focus.PropellerThrustCreated.MinuteSums[minuteIndex];
					this._thrustKineticUsed += this._focus.PropellerEnergyUsed.MinuteSums[minuteIndex];
				}
				minuteIndex++;
			}
			int secondIndex = 0;
			while (secondIndex < 60)
			{
				if (this._focus.BoilerMatsBurned.SecondSums[secondIndex] >= 0f)
				{
					seconds++;
					this._materialPerSec += this._focus.BoilerMatsBurned.SecondSums[secondIndex];
					this._powerOutput += this._focus.GearboxPowerCreated.SecondSums[secondIndex];
					this._energyOutput += this._focus.GeneratorEnergyCreated.SecondSums[secondIndex];
					this._energyOutput += this._focus.TurbineEnergyCreated.SecondSums[secondIndex];
					this._thrustOutput += this._focus.PropellerThrustCreated.SecondSums[secondIndex];
					this._thrustKineticUsed += this._focus.PropellerEnergyUsed.SecondSums[secondIndex];
				}
				secondIndex++;
			}
			// With no counted buckets the sums stay 0 and the division is skipped, so the return
			// value of 0 sends the caller to the no-data row.
			if (seconds > 0)
			{
				this._materialPerSec /= seconds;
				this._powerOutput /= seconds;
				this._energyOutput /= seconds;
				this._thrustOutput /= seconds;
				this._thrustKineticUsed /= seconds;
			}
			return seconds;
		}

		/// <summary>
		/// Material stored per volume, taken from the configured constants.
		/// </summary>
		private static float _tankCapacity { get; }

		/// <summary>
		/// Shared by every instance; the static constructor loads it before anything reads it.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// A single drop-down shared by all instances of the tab; its item values are the DataType
		/// values.
		/// </summary>
		private static readonly DropDownMenuAlt<int> _dataTypeDropDown;

		/// <summary>
		/// Number of one-second samples averaged in last-seconds mode.
		/// </summary>
		private const int SECOND_COUNT = 5;

		/// <summary>
		/// Game time of the last Build, used by the rebuild guard.
		/// </summary>
		private float _lastUpdate;

		/// <summary>
		/// 0 selects last-seconds averages. Any other value takes the all-time path, but only 1
		/// shows the reset button.
		/// </summary>
		public int DataType;

		/// <summary>
		/// Per-second averages written by the Update methods and read by AddStatTables during the
		/// same Build.
		/// </summary>
		private float _materialPerSec;

		private float _powerOutput;

		private float _energyOutput;

		private float _thrustOutput;

		/// <summary>
		/// Used only as the divisor in the thrust-per-kinetic-energy ratio.
		/// </summary>
		private float _thrustKineticUsed;
	}
}
