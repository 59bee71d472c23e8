/*
 * Builds the boiler's configuration tab: a burn-rate slider, then a cost, volume and weight table,
 * then a steam figures table. Build computes a BoilerStats snapshot first and passes it to the
 * cost table, so those three numbers are fixed when the tab is built. The steam table instead
 * reads the boiler's node through lambdas over the focused controller. Every data row goes through
 * AddDataRow, so both tables share the same four-cell row layout.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamBoilerTab: SuperScreen<SteamBoilerController>
	{
		/// <summary>
		/// Runs once before the type is first used, loading the shared localisation file that every
		/// label and tooltip in this class is looked up from by key.
		/// </summary>
		static SteamBoilerTab()
		{
			SteamBoilerTab._locFile = Loc.GetFile("Steam_BoilerTab");
		}

		public SteamBoilerTab(ConsoleWindow window, SteamBoilerController focus) : base(window, focus)
		{
		}

		public override Content Name
		{
			get
			{
				return new Content(SteamBoilerTab._locFile.Get("WindowTitle", "Boiler configuration", true), new ToolTip(SteamBoilerTab._locFile.Get("WindowTitle_Tip", "Boiler configuration and overview", true), 200f));
			}
		}

		/// <summary>
		/// Stats are computed before any section is added, so the cost table gets complete sums.
		/// The sections are created in the order of these calls.
		/// </summary>
		public override void Build()
		{
			SteamBoilerTab.BoilerStats stats = this.CalculateStats();
			this.AddSliders();
			this.AddCostStatTable(stats);
			this.AddBurnStatTable();
		}

		protected void AddSliders()
		{
			base.CreateHeader(SteamBoilerTab._locFile.Get("Header_Configuration", "Configuration", true), new ToolTip(SteamBoilerTab._locFile.Get("Header_Configuration_Tip", "Configure the boiler here", true), 200f), 0);
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(1, 1);
			screenSegmentTable.SpaceAbove = 20f;
			screenSegmentTable.SqueezeTable = false;
			// The slider is tied to the focus's Data object, and the member is named only by the
			// string "BurnRate" returned from the selector, so the compiler will not catch a
			// rename.
			screenSegmentTable.AddInterpretter(Quick.Slider<SteamBoilerControllerData>(this._focus.Data, (SteamBoilerControllerData t) => "BurnRate", null));
		}

		protected void AddCostStatTable(SteamBoilerTab.BoilerStats stats)
		{
			base.CreateHeader(SteamBoilerTab._locFile.Get("Header_CostStatistics", "Cost and volume", true), new ToolTip(SteamBoilerTab._locFile.Get("Header_CostStatistics_Tip", "Material cost, volume and weight stats", true), 200f), 0);
			// Sized 4 by 3: four cells per AddDataRow call, and three data rows below.
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(4, 3);
			screenSegmentTable.SqueezeTable = true;
			// Cost and volume go through Rounding.R0 and weight through Rounding.R1, each wrapped
			// in the same <<...>> markers used for every value on this tab.
			StringDisplay costDisplay = StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R0(stats.Cost)));
			StringDisplay volumeDisplay = StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R0(stats.Volume)));
			StringDisplay weightDisplay = StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R1(stats.Weight)));
			this.AddDataRow(screenSegmentTable, SteamBoilerTab._locFile.Get("Tab_SteamBoiler_Cost", "Material cost", true), costDisplay);
			this.AddDataRow(screenSegmentTable, SteamBoilerTab._locFile.Get("Tab_SteamBoiler_Volume", "Volume (cells occupied)", true), volumeDisplay);
			this.AddDataRow(screenSegmentTable, SteamBoilerTab._locFile.Get("Tab_SteamBoiler_Weight", "Weight", true), weightDisplay);
		}

		protected void AddBurnStatTable()
		{
			base.CreateHeader(SteamBoilerTab._locFile.Get("Header_BurnStatistics", "Steam stats", true), new ToolTip(SteamBoilerTab._locFile.Get("Header_BurnStatistics_Tip", "Max pressure, efficiency and other misc information", true), 200f), 0);
			// Sized 4 by 5 for the five rows below. Unlike the cost table, the first four values
			// are lambdas over the focused controller, so they read the node's current capacity,
			// pressure and rates when evaluated rather than a build-time copy.
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(4, 5);
			screenSegmentTable.SqueezeTable = true;
			SubjectiveDisplay<SteamBoilerController> capacityDisplay = new SubjectiveDisplay<SteamBoilerController>(this._focus, M.m<SteamBoilerController>((SteamBoilerController I) => string.Format("<<{0}>>", Rounding.R1(I.Node.StorageModule.Capacity))), null);
			SubjectiveDisplay<SteamBoilerController> maxPressureDisplay = new SubjectiveDisplay<SteamBoilerController>(this._focus, M.m<SteamBoilerController>((SteamBoilerController I) => string.Format("<<{0}>>", Rounding.R1(I.Node.MaxPressure))), null);
			SubjectiveDisplay<SteamBoilerController> materialRateDisplay = new SubjectiveDisplay<SteamBoilerController>(this._focus, M.m<SteamBoilerController>((SteamBoilerController I) => string.Format("<<{0}>>", Rounding.R1(I.Node.MatPerSec))), null);
			SubjectiveDisplay<SteamBoilerController> steamRateDisplay = new SubjectiveDisplay<SteamBoilerController>(this._focus, M.m<SteamBoilerController>((SteamBoilerController I) => string.Format("<<{0}>>", Rounding.R1(I.Node.SteamOutput))), null);
			this.AddDataRow(screenSegmentTable, SteamBoilerTab._locFile.Get("Tab_SteamBoiler_Capacity", "Steam capacity", true), capacityDisplay);
			this.AddDataRow(screenSegmentTable, SteamBoilerTab._locFile.Get("Tab_SteamBoiler_MaxPressure", "Maximum pressure", true), maxPressureDisplay);
			this.AddDataRow(screenSegmentTable, SteamBoilerTab._locFile.Get("Tab_SteamBoiler_MatsPerSec", "Materials/sec", true), materialRateDisplay);
			this.AddDataRow(screenSegmentTable, SteamBoilerTab._locFile.Get("Tab_SteamBoiler_SteamPerSec", "Steam/sec", true), steamRateDisplay);
			// Steam per material is a constant, so a plain string display built once is enough.
			this.AddDataRow(screenSegmentTable, SteamBoilerTab._locFile.Get("Tab_SteamBoiler_SteamPerMaterial", "Steam/material", true), StringDisplay.Quick(string.Format("<<{0}>>", SteamConstants.SteamPerMaterial)));
		}

		/// <summary>
		/// Adds one row as four cells: an empty pad, the label, the value and another pad. This
		/// keeps label and value in the middle two of the four columns the callers request.
		/// </summary>
		protected void AddDataRow(ScreenSegmentTable table, string text, IInterpretter subject)
		{
			table.AddInterpretter(new Empty());
			table.AddInterpretter(StringDisplay.Quick(text));
			table.AddInterpretter(subject);
			table.AddInterpretter(new Empty());
		}

		/// <summary>
		/// Builds a new BoilerStats from the focus on each call. Build calls it once, so the cost
		/// table shows the boiler as it was at that moment.
		/// </summary>
		protected SteamBoilerTab.BoilerStats CalculateStats()
		{
			return new SteamBoilerTab.BoilerStats(this._focus);
		}

		public static ILocFile _locFile;

		/// <summary>
		/// Totals for the boiler and its attached components, summed once in the constructor.
		/// </summary>
		protected class BoilerStats
		{
			public float Cost { get; }

			public float Volume { get; }

			public float Weight { get; }

			public BoilerStats(SteamBoilerController boiler)
			{
				this.Cost = boiler.item.GetInventoryMaterialCostWithResources();
				this.Volume = (float)boiler.item.SizeInfo.ArrayPositionsUsed;
				this.Weight = boiler.item.Weight;
				SteamBoilerNode node = boiler.Node;
				// Only the first CurrentComponentCount entries of Blocks are counted; with none,
				// the totals are the boiler's own. A boiler costing 100 with two components
				// costing 40 each gives a Cost of 180.
				for (int i = 0; i < node.ComponentList.CurrentComponentCount; i++)
				{
					this.Cost += node.ComponentList.Blocks[i].item.GetInventoryMaterialCostWithResources();
					this.Volume += (float)node.ComponentList.Blocks[i].item.SizeInfo.ArrayPositionsUsed;
					this.Weight += node.ComponentList.Blocks[i].item.Weight;
				}
				// Only the weight total is scaled, after the loop; cost and volume stay as summed.
				// A boiler weighing 0.5 with one component weighing 0.25 gives 75.
				this.Weight *= 100f;
			}
		}
	}
}
