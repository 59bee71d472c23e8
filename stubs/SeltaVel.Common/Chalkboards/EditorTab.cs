// Replacement for the framework's EditorTab (the chalkboard editor), written from its callers.
using SeltaVel.Common.ChalkBoards;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Common.Chalkboards
{
	public static class EditorTab
	{
		/// <summary>
		/// Adds a chalkboard's editor to a screen: a header naming it.
		/// </summary>
		public static void AddToScreen(ConsoleUiScreen screen, ChalkBoard board)
		{
			screen.CreateHeader(board.GetType().Name);
		}
	}
}
