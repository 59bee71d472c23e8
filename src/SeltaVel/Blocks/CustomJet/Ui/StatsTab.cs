using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using static SeltaVel.Core.Help.Rounding;

namespace SeltaVel.Blocks.CustomJet.Ui
{
	/// <summary>
	/// Provides a summary of the statistics of this jet
	/// </summary>
	/// <remarks>Includes weight, cost in materials, top speed, etc.</remarks>
	public class StatsTab : SuperScreen<JetController>
	{
		/// <summary>
		/// Loc file 
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("CJE_Controller");
		
		public override Content Name => new Content(_locFile.Get("Tab_Stats", "Stats"), new ToolTip(_locFile.Get("Tab_Stats_Tip", "Cost, volume and other stats"), 200f), "stats");

		/// <summary>
		/// Uses the Trigger screen rebuild method
		/// </summary>
		public override Action OnSelectTab { get; set; }
		
		public StatsTab(ConsoleWindow window, JetController focus) : base(window, focus)
		{
			OnSelectTab = TriggerScreenRebuild;
		}
		
		public override void Build()
		{
			CustomJetStats stats = CalculateStats();
			
			AddBaseStatTable(stats);
			AddOverTimeStatsTable(stats);
		}
		
		/// <summary>
		/// Adds the base stat table to the screen
		/// </summary>
		/// <remarks>This shows costs and so forth, (no over time stuff)</remarks>
		protected void AddBaseStatTable(CustomJetStats stats)
		{
			CreateHeader(_locFile.Get("Tab_Stats_Header", "Cost and volume stats"), new ToolTip(_locFile.Get("Tab_Stats_Header_Tip", "Basic materials cost and volume stats"), 200f));
			
			// The table has four base rows, plus three when the jet has thrust and four when a
			// generator produces power, matching the AddDataRow calls below.
			ScreenSegmentTable segment = CreateTableSegment(4, 4 + (stats.MaxThrust > 0f ? 3 : 0) + (stats.MaxPower > 0f ? 4 : 0));
			
			segment.SpaceAbove = 10;
			segment.SqueezeTable = true;

			AddDataRow(segment, _locFile.Get("Tab_Stats_Materials", "Material cost"), R0(stats.Cost));
			AddDataRow(segment, _locFile.Get("Tab_Stats_Volume", "Total volume"), R0(stats.Volume));
			AddDataRow(segment, _locFile.Get("Tab_Stats_Weight", "Total weight"), R0(stats.Weight));
			AddDataRow(segment, _locFile.Get("Tab_Stats_MaterialPerSec", "Max material/s"), R2(stats.MaxMatPerSec));
			
			if (stats.MaxThrust > 0f)
			{
				AddDataRow(segment, _locFile.Get("Tab_Stats_MaxThrust", "Maximum thrust"), R0(stats.MaxThrust));
				// Each rate divides by material per second for that output only, so a thrust of
				// 2000 at 4 material/s shows 500.
				AddDataRow(segment, _locFile.Get("Tab_Stats_ThrustPerMat", "Thrust/material"), R1(stats.MaxThrust / stats.ThrustMatPerSec));
				// Thrust per volume counts only the share of the engine volume not taken by the
				// generator, so a 0.25 power fraction on 40 volume divides by 30.
				AddDataRow(segment, _locFile.Get("Tab_Stats_ThrustPerVol", "Thrust/volume"), R1(stats.MaxThrust / (stats.Volume * (1 - stats.PowerFraction))));
			}
			
			if (stats.MaxPower > 0f)
			{
				// The same power figure is labelled as power or as energy per second depending on
				// the generator mode; the values are identical either way.
				if ((JetGeneratorMode) _focus.Node.Generator.Data.Mode == JetGeneratorMode.Power)
				{
					AddDataRow(segment, _locFile.Get("Tab_Stats_MaxPower", "Maximum power"), R0(stats.MaxPower));
					AddDataRow(segment, _locFile.Get("Tab_Stats_PowerPerMat", "Power/material"), R1(stats.MaxPower / stats.PowerMatPerSec));
					// Dividing by volume times the power fraction gives infinity or NaN if the
					// fraction is zero while power is still above zero.
					AddDataRow(segment, _locFile.Get("Tab_Stats_PowerPerVol", "Power/volume"), R1(stats.MaxPower / (stats.Volume * stats.PowerFraction)));
				}
				else
				{
					AddDataRow(segment, _locFile.Get("Tab_Stats_MaxEnergy", "Maximum energy/s"), R0(stats.MaxPower));
					AddDataRow(segment, _locFile.Get("Tab_Stats_EnergyPerMat", "Energy/material"), R1(stats.MaxPower / stats.PowerMatPerSec));
					AddDataRow(segment, _locFile.Get("Tab_Stats_EnergyPerVol", "Energy/volume"), R1(stats.MaxPower / (stats.Volume * stats.PowerFraction)));
				}

				// PowerFraction is stored as a 0 to 1 fraction; a value of 0.35 shows as 35%.
				AddDataRow(segment, _locFile.Get("Tab_Stats_PowerFraction", "Generator output"), R0(100f * stats.PowerFraction), "%");
			}
		}

		/// <summary>
		/// Adds the over time stat table to the console window.
		/// </summary>
		/// <remarks>This shows the predicted things like material use and so on.</remarks>
		protected void AddOverTimeStatsTable(CustomJetStats stats)
		{
			CreateHeader(_locFile.Get("Header_OverTimeStatistics", "Cost and volume, including materials burned in X minutes"));

			// Time spans in minutes; each becomes a column in every over-time row.
			List<int> rows = new List<int>
			{
				3,
				5,
				10,
				30,
				60
			};
			
			// One column for the label plus one per time span; rows are the three always-shown
			// totals plus two each for thrust and power when present.
			ScreenSegmentTable segment = CreateTableSegment(rows.Count + 1, 3 + (stats.MaxThrust > 0f ? 2 : 0) + (stats.MaxPower > 0f ? 2 : 0));

			segment.SqueezeTable = true;
			// The blank cell sits above the label column so the minute headers line up over their
			// values.
			segment.AddInterpretter(new Empty());

			foreach (int row in rows)
			{
				segment.AddInterpretter(StringDisplay.Quick(string.Format("{0}", row)));
			}

			if (stats.MaxThrust > 0f)
			{
				string key = _locFile.Get("Header_OverTimeStatistics_ThrustPerMaterial_Tip",
					"Thrust, divided by the summed cost of the jet parts and materials burned over X minutes");
				
				segment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_ThrustPerMaterial", "Thrust/material"), key));

				foreach (int row in rows)
				{
					// The engine cost is split by power fraction, so thrust is charged only its
					// share of the parts plus fuel burned over the given minutes. With cost 1000,
					// fraction 0.2 and 50 material per minute, 10 minutes gives 800 + 500 = 1300.
					float matConsumed = stats.Cost*(1 - stats.PowerFraction) + row*stats.ThrustMat1Min;
					segment.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", R2(stats.MaxThrust / matConsumed)), key));
				}

				string volKey = _locFile.Get("Header_OverTimeStatistics_ThrustPerVolume_Tip",
					"Thrust, divided by the summed volume of the jet parts and materials burned over X minutes");
				
				segment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_ThrustPerVolume", "Thrust/volume"), volKey));
				
				foreach (int row in rows)
				{
					float matConsumed = stats.Volume*(1 - stats.PowerFraction) + row*stats.ThrustVol1Min;
					segment.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", R1(stats.MaxThrust / matConsumed)), volKey));
				}
			}

			if (stats.MaxPower > 0f)
			{
				string perMat;
				string perMatTip;
				
				string perVol;
				string perVolTip;	

				if ((JetGeneratorMode) _focus.Node.Generator.Data.Mode == JetGeneratorMode.Power)
				{
					perMat = _locFile.Get("Header_OverTimeStatistics_PowerPerMaterial", "Power/material");
					perMatTip = _locFile.Get("Header_OverTimeStatistics_PowerPerMaterial_Tip",
						"Power output, divided by the summed cost of the jet parts and materials burned over X minutes");
				
					perVol = _locFile.Get("Header_OverTimeStatistics_PowerPerVolume", "Power/volume");
					perVolTip = _locFile.Get("Header_OverTimeStatistics_PowerPerVolume_Tip",
						"Power output, divided by the summed volume of the jet parts and materials burned over X minutes");
				}
				else
				{
					perMat = _locFile.Get("Header_OverTimeStatistics_EnergyPerMaterial", "Energy/material");
					perMatTip = _locFile.Get("Header_OverTimeStatistics_EnergyPerMaterial_Tip",
						"Energy/s, divided by the summed cost of the jet parts and materials burned over X minutes");
				
					perVol = _locFile.Get("Header_OverTimeStatistics_EnergyPerVolume", "Energy/volume");
					perVolTip = _locFile.Get("Header_OverTimeStatistics_EnergyPerVolume_Tip",
						"Energy/s, divided by the summed volume of the jet parts and materials burned over X minutes");
				}

				segment.AddInterpretter(StringDisplay.Quick(perMat, perMatTip));
				
				foreach (int row in rows)
				{
					// The generator's share of the parts cost plus its fuel burn over the given
					// minutes.
					float matConsumed = stats.Cost * stats.PowerFraction + row*stats.PowerMat1Min;
					segment.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", R2(stats.MaxPower / matConsumed)), perMatTip));
				}
				
				segment.AddInterpretter(StringDisplay.Quick(perVol, perVolTip));
				
				foreach (int row in rows)
				{
					float volConsumed = stats.Volume * stats.PowerFraction + row*stats.PowerVol1Min;
					segment.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", R1(stats.MaxPower / volConsumed)), perVolTip));
				}
			}
			
			string matTip = _locFile.Get("Header_OverTimeStatistics_Materials_Tip", "Total cost of the jet parts and materials burned over X minutes");
			
			segment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_Materials", "Material cost"), matTip));
				
			foreach (int row in rows)
			{
				// The totals charge both thrust and generator fuel at full rate at once, so they
				// assume both run at their maximum together.
				float matTotal = stats.Cost + row*(stats.ThrustMat1Min + stats.PowerMat1Min);
				segment.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", R0(matTotal)), matTip));
			}
			
			string volTip = _locFile.Get("Header_OverTimeStatistics_Volume_Tip", "Total volume occupied by the jet parts and materials burned over X minutes");
			
			segment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_Volume", "Volume"), volTip));
				
			foreach (int row in rows)
			{
				float volTotal = stats.Volume + row*(stats.ThrustVol1Min + stats.PowerVol1Min);
				segment.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}>>", R1(volTotal)), volTip));
			}
		}

		/// <summary>
		/// Calculates the stats and returns them
		/// </summary>
		protected CustomJetStats CalculateStats()
		{
			return new CustomJetStats(_focus);
		}
		
		/// <summary>
		/// Adds a data row to the table
		/// </summary>
		protected void AddDataRow(ScreenSegmentTable table, string text, float value, string postFix = "")
		{
			table.AddInterpretter(new Empty());
			table.AddInterpretter(StringDisplay.Quick(text));
			// The value is placed in double angle brackets so it is shown highlighted, with an
			// optional suffix such as a percent sign.
			table.AddInterpretter(StringDisplay.Quick(string.Format("<<{0}{1}>>", value, postFix)));
			table.AddInterpretter(new Empty());
		}
		
		/// <summary>
		/// Container class for all of the relevant stats on this jet, including basic vehicle stats
		/// </summary>
		/// <remarks>This is mostly a context for calculations to take place</remarks>
		protected class CustomJetStats
		{
			/// <summary>
			/// The total material cost of this vehicle
			/// </summary>
			public float Cost { get; }
			
			/// <summary>
			/// Total volume of this vehicle 
			/// </summary>
			public float Volume { get; }
			
			/// <summary>
			/// Total weight of this vehicle 
			/// </summary>
			public float Weight { get; }

			/// <summary>
			/// Maximum thrust of the jet (no matter the modes)
			/// </summary>
			public float MaxThrust { get; }
			
			/// <summary>
			/// Maximum power of the generator (no matter the modes)
			/// </summary>
			public float MaxPower { get; }

			/// <summary>
			/// Maximum total material consumption per second of the jet (with full controller output)
			/// </summary>
			public float MaxMatPerSec { get; }

			/// <summary>
			/// Maximum material consumption for best possible thrust output per second (no generator).
			/// </summary>
			public float ThrustMatPerSec { get; }
			
			/// <summary>
			/// Maximum material consumption for best possible power output per second (no thrust).
			/// </summary>
			public float PowerMatPerSec { get; }

			/// <summary>
			/// Maximum thrust material consumption over 1 minute
			/// </summary>
			public float ThrustMat1Min { get; }

			/// <summary>
			/// Maximum thrust volumetric consumption over 1 minute
			/// </summary>
			public float ThrustVol1Min { get; }
			
			/// <summary>
			/// Maximum power material consumption over 1 minute
			/// </summary>
			public float PowerMat1Min { get; }

			/// <summary>
			/// Maximum power volumetric consumption over 1 minute
			/// </summary>
			public float PowerVol1Min { get; }

			/// <summary>
			/// Fraction of the thrust needed given the generator mode
			/// </summary>
			public float PowerFraction { get; }
			
			/// <summary>
			/// Sums cost, volume and weight of the controller and every attached component, then
			/// reads the fuel rates and outputs from the jet node.
			/// </summary>
			public CustomJetStats(JetController jet)
			{
				Cost = jet.item.GetInventoryMaterialCostWithResources();
				Volume = jet.item.SizeInfo.ArrayPositionsUsed;
				Weight = jet.item.Weight;
				
				JetNode node = jet.Node;
				
				// Only the first CurrentComponentCount entries of Blocks are counted as
				// components.
				for (int i = 0; i < node.ComponentList.CurrentComponentCount; i++)
				{
					Cost += node.ComponentList.Blocks[i].item.GetInventoryMaterialCostWithResources();
					Volume += node.ComponentList.Blocks[i].item.SizeInfo.ArrayPositionsUsed;
					Weight += node.ComponentList.Blocks[i].item.Weight;
				}

				// Summed weight is scaled by 100 before display.
				Weight *= 100f;
				
				// Material per unit of storage volume; the one-minute volume figures convert
				// burned material into the volume needed to store it.
				float units = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<
					RawResourceStoragePerVolumeAttribute>().Value;

				MaxMatPerSec = node.MaxMaterialPerSec;
				
				ThrustMatPerSec = node.MaxMaterialForThrust;
				PowerMatPerSec = node.MaxMaterialForGenerator;
				
				// Per-second rates times 60 give the one-minute figures used by the over-time
				// table.
				ThrustMat1Min = 60 * ThrustMatPerSec;
				ThrustVol1Min = 60 * ThrustMatPerSec / units;
				
				PowerMat1Min = 60 * PowerMatPerSec;
				PowerVol1Min = 60 * PowerMatPerSec / units;
				
				MaxThrust = jet.Propulsion.NominalMaxForce;
				// Without a generator, power and power fraction stay zero, which hides every power
				// row in both tables.
				MaxPower = node.Generator == null ? 0 : node.Generator.MaxOutputPerSec;
				PowerFraction = node.Generator == null ? 0 : node.Generator.Data.MaxThrustFractionUsed.Us;
			}
		}
	}
}
