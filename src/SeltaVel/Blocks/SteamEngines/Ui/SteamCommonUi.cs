/*
 * Replaces a console window's screens with an optional component tab followed by three statistics
 * tabs, then selects the first.
 */
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamCommonUi
	{
		public static void AddSteamTabs(ConsoleWindow mainWindow, SteamStats stats, SuperScreen componentTab = null)
		{
			mainWindow.DisplayTextPrompt = false;
			mainWindow.AllScreens.Clear();
			if (componentTab != null)
			{
				mainWindow.AllScreens.Add(componentTab);
			}
			if (stats != null)
			{
				mainWindow.AllScreens.Add(new SteamOverTimeStatsTab(mainWindow, stats));
				mainWindow.AllScreens.Add(new SteamCurrentStatsTab(mainWindow, stats));
				mainWindow.AllScreens.Add(new SteamStatsTab(mainWindow, stats));
			}
			// Either componentTab or stats must be non-null, or the list is empty when index 0 is
			// read.
			mainWindow.Screen = mainWindow.AllScreens[0];
		}
	}
}
