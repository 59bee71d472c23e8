/*
 * Opens a window with a single SelectionTab. The title names the subject's asset type, for example
 * "Subscribed mods" for the mod subject.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection
{
	public class SelectionUi : ConsoleUi<SelectionSubject>
	{
		public static ILocFile _locFile = Loc.GetFile("Modding_Consume_SelectionUI");

		public SelectionUi(SelectionSubject focus) : base(focus)
		{
		}

		/// <summary>
		/// Half a second, the same interval SelectionTab uses for its rebuild throttle.
		/// </summary>
		protected override float RefreshTime
		{
			get
			{
				return 0.5f;
			}
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SelectionUi._locFile.Format("WindowTitle", "Subscribed {0}", new object[] { this._focus.AssetType }), WindowSizing.GetLhs());
			consoleWindow.DisplayStoreForLaterButton = false;
			consoleWindow.DisplayTextPrompt = false;
			// The tab shares this window's focus object, so it reads AssetType and Retreiver from
			// the same subject.
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new SelectionTab(consoleWindow, this._focus)
			});
			return consoleWindow;
		}
	}
}
