/*
 * Builds the tutorial menu tab. The static constructor loads its localisation file once, the
 * constructor sets the localised title, and Build adds five buttons with Button before Done(true)
 * finishes the layout. Resume closes the owning window directly, while restart, manual, options
 * and main menu are each forwarded to the MainMenu focus passed to the constructor.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class TutorialTab : MainMenuAbstractTab
	{
		/// <summary>
		/// Static and public, so all tutorial tabs read the same file, loaded by the static
		/// constructor before first use.
		/// </summary>
		public static ILocFile _locFile;

		static TutorialTab()
		{
			_locFile = Loc.GetFile("Menu_GameMenu_Tutorial");
		}

		public TutorialTab(ConsoleWindow window, MainMenu focus) : base(window, focus)
		{
			this.Name = new Content(_locFile.Get("WindowTitle", "Tutorial", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Core options are here", true), 200f));
		}

		public override void Build()
		{
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Resume", "Resume tutorial", true), _locFile.Get("Button_Resume_Tip", "Resume the tutorial", true), R_Icons.MenuResume.Get(), delegate(MainMenu I)
			{
				this.Window.CloseWindow();
			}));
			// Unlike Resume, this action does not touch the window itself; restarting is left
			// wholly to RestartTutorialScene on the focus.
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Restart", "Restart tutorial", true), _locFile.Get("Button_Restart_Tip", "Restart the tutorial from the beginning", true), R_Icons.MenuResume.Get(), delegate(MainMenu I)
			{
				I.RestartTutorialScene();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_OpenManual", "Open manual", true), _locFile.Get("Button_OpenManual_Tip", "Open the manual to read about the game concepts", true), R_Icons.MenuOpenManual.Get(), delegate(MainMenu I)
			{
				I.OpenManual();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Options", "Options", true), _locFile.Get("Button_Options_Tip", "Option the options panel", true), R_Icons.MenuOptions.Get(), delegate(MainMenu I)
			{
				I.OpenOptions();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_MainMenu", "Return to main menu", true), _locFile.Get("Button_MainMenu_Tip", "Quit the tutorial and return to the main menu", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(MainMenu I)
			{
				I.ReturnToMainMenu(true);
			}));
			base.Done(true);
		}
	}
}
