using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ui.Consoles.Examples
{
	/// <summary>
	/// A window of its own for editing a set of game rule constants, used by the map and
	/// instance editors.
	/// </summary>
	public class GameConfigEditUiFtd : ConsoleUi<GameConstantsConfiguration>
	{
		private readonly ChangeStage _stage;

		public GameConfigEditUiFtd(GameConstantsConfiguration focus, ChangeStage stage) : base(focus)
		{
			_stage = stage;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, string.IsNullOrEmpty(suggestedName) ? "Game rules" : suggestedName, WindowSizing.GetCentralHuge());
			window.AllScreens.Add(new GameConfigPanelFtd(window, _focus, _stage));
			return window;
		}
	}
}
