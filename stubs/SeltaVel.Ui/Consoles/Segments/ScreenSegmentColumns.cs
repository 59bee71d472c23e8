// Replacement for the framework's ScreenSegmentColumns, written from its callers.
using System.Collections.Generic;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>
	/// A segment of side-by-side columns: interpretters go, in order, into the current column;
	/// raising CurrentColumn moves on to the next one.
	/// </summary>
	public class ScreenSegmentColumns : ScreenSegmentAbstract
	{
		public readonly int ColumnCount;

		public int CurrentColumn;

		public readonly Dictionary<IInterpretter, int> ColumnOf = new Dictionary<IInterpretter, int>();

		public ScreenSegmentColumns(ConsoleUiScreen screen, int columnCount) : base(screen)
		{
			ColumnCount = columnCount;
		}

		public override TI AddInterpretter<TI>(TI interpretter)
		{
			base.AddInterpretter(interpretter);
			ColumnOf[interpretter] = CurrentColumn;
			return interpretter;
		}
	}
}
