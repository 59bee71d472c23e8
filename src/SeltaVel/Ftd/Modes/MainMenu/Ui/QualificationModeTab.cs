/*
 * Defines the qualification-mode menu tab, which only loads its localisation file and sets its
 * localised title and tooltip. It does not override Build, so the base tab's layout is used.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class QualificationModeTab : MainMenuAbstractTab
	{
		public static ILocFile _locFile;

		static QualificationModeTab()
		{
			_locFile = Loc.GetFile("Menu_GameMenu_Qualification");
		}

		public QualificationModeTab(ConsoleWindow window, MainMenu focus) : base(window, focus)
		{
			this.Name = new Content(_locFile.Get("WindowTitle", "Qualification", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Core options are here", true), 200f));
		}
	}
}
