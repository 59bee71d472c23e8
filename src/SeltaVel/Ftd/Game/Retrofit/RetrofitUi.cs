using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Game.Retrofit
{
	/// <summary>
	/// Retrofit window for one force: a single RetrofitTab, closed once its outcome is applied.
	/// </summary>
	public class RetrofitUi : ConsoleUi<RetrofitOptions>
	{
		public static ILocFile _locFile = Loc.GetFile("Game_Retrofit_RetrofitUi");

		public RetrofitUi(RetrofitOptions focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, _locFile.Get("WindowTitle", "Retrofit"), new StandardFractional(0.05f, 0.05f, 0.35f, 0.9f));
			window.DisplayTextPrompt = false;
			window.DisplayStoreForLaterButton = false;
			window.SetMultipleTabs(new RetrofitTab(window, _focus, () => DeactivateGui()));
			return window;
		}
	}
}
