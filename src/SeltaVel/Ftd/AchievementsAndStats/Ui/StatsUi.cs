/*
 * Opens the stats screen as a large central console window, titled from the Stats_UI localisation
 * file. It holds a single StatsTab on the subject, with the store-for-later button and the text
 * prompt hidden.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.AchievementsAndStats.Ui
{
	public class StatsUi : ConsoleUi<StatsSubject>
	{
		public StatsUi(StatsSubject subject) : base(subject)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, StatsUi._locFile.Get("WindowTitle", "Stats and achievements", true), WindowSizing.GetCentralLarge());
			consoleWindow.DisplayStoreForLaterButton = false;
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new StatsTab(consoleWindow, base._focus)
			});
			return consoleWindow;
		}

		public static ILocFile _locFile = Loc.GetFile("Stats_UI");
	}
}
