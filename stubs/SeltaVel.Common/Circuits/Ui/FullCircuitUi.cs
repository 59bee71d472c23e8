// Replacement for the framework's FullCircuitUi, written from its callers.
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Common.Circuits.Ui
{
	/// <summary>
	/// The editor window of a circuit board.
	/// </summary>
	public class FullCircuitUi : ConsoleUi<Board>
	{
		public FullCircuitUi(Board board) : base(board)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			return NewWindow(0, "Circuit board", WindowSizing.GetCentralLarge());
		}
	}
}
