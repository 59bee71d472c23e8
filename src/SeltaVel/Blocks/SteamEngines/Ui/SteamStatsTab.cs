/*
 * Builds a console tab that shows totals for the steam system described by a SteamStats object:
 * cost, volume and weight first, then per-component counts, then per-component volumes. Build
 * calls the three section builders in a fixed order, and each one creates a header and then a
 * four-column table filled through AddDataRow. The count and volume sections size their table by
 * counting qualifying entries before adding rows under the same conditions, so the count and the
 * row conditions must stay in step. All text comes from one localisation file that is loaded once
 * and shared by every instance.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Modding;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamStatsTab : SuperScreen<SteamStats>
	{
		/// <summary>
		/// Static and shared by all instances; the static constructor assigns it, and every label
		/// and tooltip in this tab reads from it by key along with English text.
		/// </summary>
		public static ILocFile _locFile;

		public override SeltaVel.Ui.Consoles.Content Name
		{
			get
			{
				// Tab title with a tooltip, both taken from the shared localisation file.
				return new SeltaVel.Ui.Consoles.Content(SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab", "Block stats", true), new ToolTip(SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_Tip", "Cost, volume and component counts for the entire steam system connected to this block", true), 200f), "steamengine");
			}
		}

		static SteamStatsTab()
		{
			// The static constructor runs before any instance is created or any static member is
			// used, so Name and Build always find the file assigned.
			SteamStatsTab._locFile = Loc.GetFile("FuelEngines_SteamSystemStatsTab");
		}

		public SteamStatsTab(ConsoleWindow window, SteamStats focus) : base(window, focus)
		{
		}

		/// <summary>
		/// The sections are built in this order, so reordering these calls changes the order of
		/// cost, counts and volumes.
		/// </summary>
		public override void Build()
		{
			this.AddCostStatTable();
			this.AddComponentCountsTable();
			this.AddComponentVolumesTable();
		}

		protected void AddCostStatTable()
		{
			base.CreateHeader(SteamStatsTab._locFile.Get("Header_CostStatistics", "Cost and volume", true), new ToolTip(SteamStatsTab._locFile.Get("Header_CostStatistics_Tip", "Material cost, volume and weight stats", true), 200f), InsertPosition.ONLY_START);
			// Three rows match the three AddDataRow calls below, and four columns match the four
			// cells that each AddDataRow call adds.
			ScreenSegmentTable table = base.CreateTableSegment(4, 3);
			table.SqueezeTable = true;
			// Weight goes through R1 while cost and volume go through R0, so only weight can be
			// shown with a different rounding.
			StringDisplay costDisplay = StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R0(this._focus.TotalCost)));
			StringDisplay volumeDisplay = StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R0(this._focus.TotalVolume)));
			StringDisplay weightDisplay = StringDisplay.Quick(string.Format("<<{0}>>", Rounding.R1(this._focus.TotalWeight)));
			this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_Cost", "Material cost", true), costDisplay);
			this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_Volume", "Volume (cells occupied)", true), volumeDisplay);
			this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_Weight", "Weight", true), weightDisplay);
		}

		protected void AddComponentCountsTable()
		{
			base.CreateHeader(SteamStatsTab._locFile.Get("Header_ComponentCounts", "Component counts", true), new ToolTip(SteamStatsTab._locFile.Get("Header_ComponentCounts_Tip", "Component counts", true), 200f), InsertPosition.ONLY_START);
			// Counts how many of the nine PartCounts entries are positive, which gives the table's
			// row count. For example, PartCounts[0] = 2 and PartCounts[12] = 1 with the rest zero
			// gives 2, so the table gets two rows, Boilers and Turbines. This sum must check the
			// same indices and conditions as the if blocks below, or the table size and the rows
			// added will not match.
			int rowCount = ((this._focus.PartCounts[0] > 0) ? 1 : 0) + ((this._focus.PartCounts[12] > 0) ? 1 : 0) + ((this._focus.PartCounts[8] > 0) ? 1 : 0) + ((this._focus.PartCounts[6] > 0) ? 1 : 0) + ((this._focus.PartCounts[10] > 0) ? 1 : 0) + ((this._focus.PartCounts[7] > 0) ? 1 : 0) + ((this._focus.PartCounts[16] > 0) ? 1 : 0) + ((this._focus.PartCounts[13] > 0) ? 1 : 0) + ((this._focus.PartCounts[14] > 0) ? 1 : 0);
			// The header has already been created, so a system with no counted parts still shows
			// the header, just with no table under it.
			if (rowCount == 0)
			{
				return;
			}
			ScreenSegmentTable table = base.CreateTableSegment(4, rowCount);
			table.SqueezeTable = true;
			// A display is built for all nine entries, including those never added. Only the if
			// blocks below decide which rows appear, and in what order.
			StringDisplay boilerCountDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartCounts[0]));
			StringDisplay turbineCountDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartCounts[12]));
			StringDisplay gearboxCountDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartCounts[8]));
			StringDisplay pistonCountDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartCounts[6]));
			StringDisplay propellerCountDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartCounts[10]));
			StringDisplay crankGeneratorCountDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartCounts[7]));
			StringDisplay jetCountDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartCounts[16]));
			StringDisplay valveCountDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartCounts[13]));
			StringDisplay ventCountDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartCounts[14]));
			if (this._focus.PartCounts[0] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_BoilerCount", "Boilers", true), boilerCountDisplay);
			}
			if (this._focus.PartCounts[12] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TurbineCont", "Turbines", true), turbineCountDisplay);
			}
			if (this._focus.PartCounts[8] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_GearboxCount", "Gearboxes", true), gearboxCountDisplay);
			}
			if (this._focus.PartCounts[6] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PistonCount", "Pistons", true), pistonCountDisplay);
			}
			if (this._focus.PartCounts[10] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PropellerCount", "Propellers", true), propellerCountDisplay);
			}
			if (this._focus.PartCounts[7] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_CrankGeneratorCount", "Crank generators", true), crankGeneratorCountDisplay);
			}
			if (this._focus.PartCounts[16] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_JetCount", "Jets", true), jetCountDisplay);
			}
			if (this._focus.PartCounts[13] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_ValveCount", "Valves", true), valveCountDisplay);
			}
			if (this._focus.PartCounts[14] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_VentCount", "Vents", true), ventCountDisplay);
			}
		}

		protected void AddComponentVolumesTable()
		{
			base.CreateHeader(SteamStatsTab._locFile.Get("Header_ComponentVolumes", "Component volumes", true), new ToolTip(SteamStatsTab._locFile.Get("Header_ComponentVolumes_Tip", "Component volumes", true), 200f), InsertPosition.ONLY_START);
			// Uses the same scheme as the counts table, except that entries 4 and 5 are summed
			// into one crankshaft row. For example, PartVolumes[4] = 3 and PartVolumes[5] = 2
			// gives one row showing 5, while entries 1 and 3 alone would give two rows.
			int rowCount = ((this._focus.PartVolumes[1] > 0) ? 1 : 0) + ((this._focus.PartVolumes[3] > 0) ? 1 : 0) + ((this._focus.PartVolumes[11] > 0) ? 1 : 0) + ((this._focus.PartVolumes[4] + this._focus.PartVolumes[5] > 0) ? 1 : 0) + ((this._focus.PartVolumes[2] > 0) ? 1 : 0) + ((this._focus.PartVolumes[6] > 0) ? 1 : 0);
			if (rowCount == 0)
			{
				return;
			}
			ScreenSegmentTable table = base.CreateTableSegment(4, rowCount);
			table.SqueezeTable = true;
			// Unlike the totals in the cost table, these volumes are formatted without any
			// Rounding call.
			StringDisplay boilerVolumeDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartVolumes[1]));
			StringDisplay tankVolumeDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartVolumes[3]));
			StringDisplay turbineVolumeDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartVolumes[11]));
			// This declaration comes before the crankshaft display, but rows are added in the
			// order of the if blocks, so pipe still shows before crankshaft.
			StringDisplay pipeVolumeDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartVolumes[2]));
			StringDisplay crankshaftVolumeDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartVolumes[4] + this._focus.PartVolumes[5]));
			StringDisplay pistonVolumeDisplay = StringDisplay.Quick(string.Format("<<{0}>>", this._focus.PartVolumes[6]));
			if (this._focus.PartVolumes[1] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_BoilerVolume", "Boiler volume", true), boilerVolumeDisplay);
			}
			if (this._focus.PartVolumes[3] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TankVolume", "Tank volume", true), tankVolumeDisplay);
			}
			if (this._focus.PartVolumes[11] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_TurbineVolume", "Turbine volume", true), turbineVolumeDisplay);
			}
			if (this._focus.PartVolumes[2] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PipeVolume", "Pipe volume", true), pipeVolumeDisplay);
			}
			// Uses the same summed condition as the rowCount expression, which keeps the row count
			// and the rows added equal.
			if (this._focus.PartVolumes[4] + this._focus.PartVolumes[5] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_CrankshaftVolume", "Crankshaft volume", true), crankshaftVolumeDisplay);
			}
			if (this._focus.PartVolumes[6] > 0)
			{
				this.AddDataRow(table, SteamStatsTab._locFile.Get("Tab_SteamSystemStatsTab_PistonVolume", "Piston volume", true), pistonVolumeDisplay);
			}
		}

		/// <summary>
		/// Adds exactly four interpretters, an empty one, the label, the value and another empty
		/// one, so each call fills one row of a four-column table. Changing the number added here
		/// means changing the column count in every CreateTableSegment call.
		/// </summary>
		protected void AddDataRow(ScreenSegmentTable table, string text, IInterpretter subject)
		{
			table.AddInterpretter<Empty>(new Empty());
			table.AddInterpretter<StringDisplay>(StringDisplay.Quick(text));
			table.AddInterpretter<IInterpretter>(subject);
			table.AddInterpretter<Empty>(new Empty());
		}
	}
}
