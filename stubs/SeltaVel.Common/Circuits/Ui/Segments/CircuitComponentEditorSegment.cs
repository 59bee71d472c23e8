// Replacement for the framework's CircuitComponentEditorSegment, written from its callers.
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Common.Circuits.Ui.Segments
{
	/// <summary>
	/// The table of a breadboard component's own settings.
	/// </summary>
	public class CircuitComponentEditorSegment : ScreenSegmentTable
	{
		public CircuitComponentEditorSegment(ConsoleUiScreen screen) : base(screen, 1, 1)
		{
		}

		public void Resize(int rows, int columns)
		{
			Rows = rows;
			Columns = columns;
		}
	}
}
