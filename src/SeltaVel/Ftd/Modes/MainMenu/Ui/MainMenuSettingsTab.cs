/*
 * Builds the main menu's Settings tab as one vertical block of five buttons, followed by bottom
 * padding and a tip of the day. The buttons are options, release notes, analytics opt in or out,
 * credits, and bug report. The constructor asks the analytics interface to check the opt-out
 * status, and the analytics button's label is computed from that status. Labels come from a
 * localisation file loaded once for the class, and each action runs on the focused MainMenu.
 */
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UnityCallbacks;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Field;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using System;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class MainMenuSettingsTab : MainMenuAbstractTab
	{
		static MainMenuSettingsTab()
		{
			MainMenuSettingsTab._locFile = Loc.GetFile("Menu_MainMenu_Settings");
		}

		public MainMenuSettingsTab(ConsoleWindow window, SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(window, focus)
		{
			// Runs before Build, so the analytics status check has already started when the button
			// label is first read.
			AnalyticsInterface.CheckOptOutStatus(true);
			this.Name = new Content(MainMenuSettingsTab._locFile.Get("WindowTitle", "Settings", true), new ToolTip(MainMenuSettingsTab._locFile.Get("WindowTitle_Tip", "Options and technical items", true), 200f));
		}

		public override void Build()
		{
			// There is no language row here, so this first Button call opens the segment with the
			// top padding, and the next four buttons follow it, each after a Blank.
			this.Button<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(MainMenuSettingsTab._locFile.Get("Button_Options", "Options", true), MainMenuSettingsTab._locFile.Get("Button_Options_Tip", "Edit options", true), R_Icons.MenuOptions.Get(), delegate(SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenOptions();
			}));
			this.Button<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(MainMenuSettingsTab._locFile.Get("Button_Release", "Release notes", true), MainMenuSettingsTab._locFile.Get("Button_Release_Tip", "View the latest release notes", true), R_Icons.MenuReleaseNotes.Get(), delegate(SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenReleaseNotes();
			}));
			// The label follows UsingAnalytics: Yes offers to opt out, No offers to opt in, and
			// any other value shows the checking text.
			SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> subjectiveButton = this.Button<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new Func<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu, string>(delegate(SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				if (AnalyticsInterface.UsingAnalytics == YesNo.Yes)
				{
					return MainMenuSettingsTab._locFile.Get("Button_Analytics_Out", "Opt out of Unity analytics", true);
				}
				if (AnalyticsInterface.UsingAnalytics == YesNo.No)
				{
					return MainMenuSettingsTab._locFile.Get("Button_Analytics_In", "Opt into using Unity analytics", true);
				}
				return MainMenuSettingsTab._locFile.Get("Button_Analytics_Checking", "Opt in/out of Unity analytics (checking status now)", true);
			})), MainMenuSettingsTab._locFile.Get("Button_Analytics_Tip", "Opt in or out of the Unity analytics program. We use analytics to see which game modes are being used and how long players are playing for.", true), R_Icons.Analytics.Get(), delegate(SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenAnalytics();
			}));
			// The button stays visible in every analytics state, so the opt-in label above is
			// shown once analytics is No.
			subjectiveButton.SetConditionalDisplayFunction(() => true);
			this.Button<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(MainMenuSettingsTab._locFile.Get("Button_Credits", "Credits", true), MainMenuSettingsTab._locFile.Get("Button_Credits_Tip", "View credits", true), R_Icons.MenuCredits.Get(), delegate(SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenCredits();
			}));
			// The tooltip's {0} is filled once, when Build runs, with the copied-logs folder path
			// with ZippedLogs.zip appended.
			this.Button<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(MainMenuSettingsTab._locFile.Get("Button_BugReport", "Report bug", true), MainMenuSettingsTab._locFile.Format("Button_BugReport_Tip", "View the bug tracker (don't forget to attach the logs which have been zipeed here: '{0}')", new object[]
			{
				global::SeltaVel.Core.Constants.Get.ProfilePaths.CopiedLogsDir().Append("ZippedLogs.zip").ToString()
			}), R_Icons.MenuBugs.Get(), delegate(SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenBugTracker();
			}));
			// All five buttons sit in the open vertical segment, so Done pads that segment and
			// then adds the tip of the day.
			this.Done(true);
		}

		/// <summary>
		/// Shared by every instance and assigned in the static constructor.
		/// </summary>
		public static ILocFile _locFile;
	}
}
