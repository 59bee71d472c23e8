/*
 * Builds the in-game menu tab for a custom battle. The static constructor fetches the tab's
 * localisation file once, the instance constructor sets the tab title, and Build lays out the mode
 * description and four buttons in order. Each button's action receives the MainMenu focus passed
 * to the constructor. The setup button ties the tab to the shared CustomBattleModeProgression
 * state.
 */
using SeltaVel.Ftd.Modes.CustomBattleMode;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.CustomBattleMode;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class CustomBattleTab : MainMenuAbstractTab
	{
		/// <summary>
		/// Shared by every instance of this tab; the static constructor fills it before any
		/// constructor or Build uses it.
		/// </summary>
		public static ILocFile _locFile;

		static CustomBattleTab()
		{
			_locFile = Loc.GetFile("Menu_GameMenu_CustomBattle");
		}

		public CustomBattleTab(ConsoleWindow window, MainMenu focus) : base(window, focus)
		{
			this.Name = new Content(_locFile.Get("WindowTitle", "Custom battle", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Core options are here", true), 200f));
		}

		public override void Build()
		{
			base.ModeDescription(_locFile.Get("ModeDescription", "Configurable battle between vehicles", true));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Resume", "Resume", true), _locFile.Get("Button_Resume_Tip", "Return to the battle", true), R_Icons.MenuResume.Get(), delegate(MainMenu I)
			{
				this.Window.CloseWindow();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Options", "Options", true), _locFile.Get("Button_Options_Tip", "Open the options panel", true), R_Icons.MenuOptions.Get(), delegate(MainMenu I)
			{
				I.OpenOptions();
			}));
			base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Setup", "Setup", true), _locFile.Get("Button_Setup_Tip", "End this battle and return to the configuration screen", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(MainMenu I)
			{
				// State is reset first, so the setup screen built below is handed the Settings as
				// they stand after the reset. The menu window is closed before that screen is
				// pushed.
				CustomBattleModeProgression.State.Reset();
				this.Window.CloseWindow();
				new CustomBattleSetupUi(CustomBattleModeProgression.State.Settings).ActivateGui(GuiActivateType.Push);
			}));
			base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_MainMenu", "Main menu", true), _locFile.Get("Button_MainMenu_Tip", "Return to main menu", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(MainMenu I)
			{
				I.ReturnToMainMenu(true);
			}));
			base.Done(true);
		}
	}
}
