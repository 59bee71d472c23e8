/*
 * Builds the story-mission menu tab. The static constructor loads its localisation file once, and
 * Build appends a mode description, a column of buttons, a two-button group for leaving, and a
 * mission time readout. Each button action receives the MainMenu focus, apart from Resume, which
 * closes the owning window. The time readout reads the current instance's progression when Build
 * runs.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class StoryMissionTab : MainMenuAbstractTab
	{
		public static ILocFile _locFile;

		static StoryMissionTab()
		{
			_locFile = Loc.GetFile("Menu_GameMenu_Story");
		}

		public StoryMissionTab(ConsoleWindow window, MainMenu focus) : base(window, focus)
		{
			this.Name = new Content(_locFile.Get("WindowTitle", "Story", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Core options are here", true), 200f));
		}

		public override void Build()
		{
			// The base layout is built first, so anything it adds comes before this tab's
			// description and buttons.
			base.Build();
			base.ModeDescription(_locFile.Get("ModeDescription", "Press <color=cyan>F1</color> to see your objectives and score!", true));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Resume", "Resume", true), _locFile.Get("Button_Resume_Tip", "Return to designer", true), R_Icons.MenuResume.Get(), delegate(MainMenu I)
			{
				this.Window.CloseWindow();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_SaveVehicle", "Save vehicle", true), _locFile.Get("Button_SaveVehicle_Tip", "Save your vehicle to a blueprint file", true), R_Icons.MenuSaveVehicle.Get(), delegate(MainMenu I)
			{
				I.SaveVehicle();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Restart", "Restart mission", true), _locFile.Get("Button_Restart_Tip", "Restart the mission", true), R_Icons.MenuRestart.Get(), delegate(MainMenu I)
			{
				I.RestartStoryMission();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_OpenManual", "Open manual", true), _locFile.Get("Button_OpenManual_Tip", "Open the manual to read about the game's core systems", true), R_Icons.MenuOpenManual.Get(), delegate(MainMenu I)
			{
				I.OpenManual();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Options", "Options", true), _locFile.Get("Button_Options_Tip", "Open options panel", true), R_Icons.MenuOptions.Get(), delegate(MainMenu I)
			{
				I.OpenOptions();
			}));
			// These two use ButtonHorizontal rather than Button, grouping the exit to the main
			// menu with the return to mission setup.
			base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_MainMenu", "Main menu", true), _locFile.Get("Button_MainMenu_Tip", "Return to the main menu", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(MainMenu I)
			{
				I.ReturnToMainMenu(true);
			}));
			base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Setup", "Return to mission setup", true), _locFile.Get("Button_Setup_Tip", "Open mission setup", true), R_Icons.MenuMissionSetup.Get(), delegate(MainMenu I)
			{
				I.OpenMissionSetup();
			}));
			// The elapsed time is read from InstanceSpecification.i.Progression.GameTime at the
			// moment Build runs, converted by Conversions.FloatToTimeString and placed into the
			// localised template's {0}. It is added through Button as a StringDisplay carrying
			// only text and a tooltip.
			base.Button<StringDisplay>(new StringDisplay(M.m(_locFile.Format("Button_MissionTime", "Mission time: {0}", new object[]
			{
				Conversions.FloatToTimeString(InstanceSpecification.i.Progression.GameTime)
			})), M.m(new ToolTip(_locFile.Get("Button_MissionTime_Tip", " elapsed mission time", true), 200f))));
			base.Done(true);
		}
	}
}
