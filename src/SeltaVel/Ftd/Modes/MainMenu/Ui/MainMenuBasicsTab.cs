/*
 * Builds the main menu's learn-and-create tab. It has a row of language buttons shown only under a
 * profile setting, then a vertical block of mode and utility buttons, a row holding quit and
 * change-profile, and a tip of the day. Labels and tooltips come from one localisation file loaded
 * once for the class; each Get pairs a key with its English text. Each language button sets the
 * menu's language and then requests a rebuild of the tab. Every action runs against the focused
 * MainMenu, and the order of the helper calls in Build fixes the grouping.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Field;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.Custom;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
    public class MainMenuBasicsTab : MainMenuAbstractTab
    {
		static MainMenuBasicsTab()
		{
			MainMenuBasicsTab._locFile = Loc.GetFile("Menu_MainMenu_Basics");
		}

		public MainMenuBasicsTab(ConsoleWindow window, global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(window, focus)
		{
			// Build does not assign Name again, so the title is read only when the tab is
			// constructed.
			this.Name = new Content(MainMenuBasicsTab._locFile.Get("WindowTitle", "Create & Learn", true), new ToolTip(MainMenuBasicsTab._locFile.Get("WindowTitle_Tip", "Learn to play and experiment", true), 200f));
		}

		public override void Build()
		{
			// This row is created directly instead of through ButtonHorizontal, so
			// _currentHorizontal stays null and _first stays true. Because of that, the Learn to
			// play button below still opens a new segment with the top padding.
			ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = this.CreateStandardHorizontalSegment();
			screenSegmentStandardHorizontal.SqueezeSides = true;
			screenSegmentStandardHorizontal.SpaceAbove = 20f;
			// The condition is passed as a lambda, so the row's visibility follows the gameplay
			// module's AllowBuiltInModification flag rather than a value read once here.
			screenSegmentStandardHorizontal.SetConditionalDisplay(() => ProfileManager.Instance.GetModule<MGameplay_Ftd>().AllowBuiltInModification);
			// All eight language buttons follow one pattern: a tooltip naming the language, an
			// action that calls SetLanguage and then TriggerRebuild, and a UiDef built from a
			// short code and a fixed Guid.
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(MainMenuBasicsTab._locFile.Get("Tip_English", "English", true), 200f)), null, delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SetLanguage(Language.EN);
                // SetLanguage runs before the rebuild is requested, so the rebuild comes after the
                // language change.
                base.TriggerRebuild();
			}, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new UiDef("eng", new Guid("b678c60d-4c60-4d1e-b643-2a8f6c7ea409"))), new string[0]));
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(MainMenuBasicsTab._locFile.Get("Tip_Japanese", "Japanese", true), 200f)), null, delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SetLanguage(Language.JP);
                base.TriggerRebuild();
			}, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new UiDef("jp", new Guid("1d37b32e-b717-4565-b3c8-68589ac58dfb"))), new string[0]));
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(MainMenuBasicsTab._locFile.Get("Tip_German", "German", true), 200f)), null, delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SetLanguage(Language.DE);
                base.TriggerRebuild();
			}, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new UiDef("de", new Guid("b1e50b42-5a66-40d7-8d4a-9a9e5095ce16"))), new string[0]));
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(MainMenuBasicsTab._locFile.Get("Tip_Russian", "Russian", true), 200f)), null, delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SetLanguage(Language.RU);
                base.TriggerRebuild();
			}, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new UiDef("ru", new Guid("e46b64ba-61bf-4b05-978c-60f57a2f9500"))), new string[0]));
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(MainMenuBasicsTab._locFile.Get("Tip_Chinese", "Chinese", true), 200f)), null, delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SetLanguage(Language.ZH);
                base.TriggerRebuild();
			}, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new UiDef("zh", new Guid("7f681300-d63b-4823-97c0-253e426ec2be"))), new string[0]));
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(MainMenuBasicsTab._locFile.Get("Tip_Spanish", "Spanish", true), 200f)), null, delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SetLanguage(Language.ES);
                base.TriggerRebuild();
			}, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new UiDef("es", new Guid("bb14eb36-fb99-489e-a9ff-274610d1d0d5"))), new string[0]));
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(MainMenuBasicsTab._locFile.Get("Tip_Korean", "Korean", true), 200f)), null, delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SetLanguage(Language.KO);
                base.TriggerRebuild();
			}, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new UiDef("kr", new Guid("2fd8fd00-f423-4ee6-b7a1-fb7635984530"))), new string[0]));
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonSpecialUiDefinition<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(MainMenuBasicsTab._locFile.Get("Tip_French", "French", true), 200f)), null, delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SetLanguage(Language.FR);
                base.TriggerRebuild();
            }, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new UiDef("fr", new Guid("3667c4d4-1ac9-4e68-bca1-11cda59650d4"))), new string[0]));
			// The first helper button of the tab opens the vertical segment that the following
			// Button calls share, with 40 of padding above it.
			this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(MainMenuBasicsTab._locFile.Get("Button_LearnToPlay", "Learn to play", true), MainMenuBasicsTab._locFile.Get("Button_LearnToPlay_Tip", "Learn how to play", true), R_Icons.MenuLearnToPlay.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.LearnToPlay();
			}));
			// Kept in a variable because Button returns the same instance, which lets a
			// right-click action be attached after the button is added.
			SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> subjectiveButtonWithSeparateIcon1 = this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(MainMenuBasicsTab._locFile.Get("Button_Create", "Designer Mode", true), MainMenuBasicsTab._locFile.Get("Button_Create_Tip", "Build freely. Left click will launch you into the \"vanilla\" designer. <color=cyan>Right click will allow you to select a particular map.</color>", true), R_Icons.MenuStartDesigner.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenDesigner();
			}));
			// Left click goes straight to the designer, while right click opens the map selection
			// that the tooltip text describes.
			subjectiveButtonWithSeparateIcon1.fnEffectRightClick = delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenDesignerSelection();
			};
			// The log-email button is built only when the Steam beta branch is anything other than
			// "public". On the public branch, the Launcher button directly follows Designer in the
			// segment.
			if (SteamWrapper.Instance.BetaBranch() != "public")
			{
				// The label is a function of the menu rather than a fixed string. It reads the
				// worrying-log count and the key bound to OpenLog, so with 3 logs it begins "3
				// worrying issues have been logged".
				SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> emailLogButton = this.Button<SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new Func<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu, string>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => MainMenuBasicsTab._locFile.Format("Buttton_LogFile", "{0} worrying issues have been logged (press {1} to view the log). Click here to email the devs if you've noticed game breaking issues in this play session", new object[]
				{
					AdvLogger.WorryingLogs,
					ProfileManager.Instance.GetModule<FtdKeyMap>().DescribeKeyInputSimple(KeyInputsFtd.OpenLog)
				}))), MainMenuBasicsTab._locFile.Get("Button_LogFile_Tip", "Send an email to the development team with the log file attached if you have experienced gameplay issues", true), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
				{
					I.OpenLogFileEmailer();
				}));
				// Even when it is built, the button shows only while at least one worrying log
				// exists and the log has not been sent yet.
				emailLogButton.SetConditionalDisplayFunction(() => AdvLogger.WorryingLogs > 0 && !global::SeltaVel.Ui.Examples.LogFileEmailing.EmailLog.LogAlreadySent);
				// Wrapped and top-centred because the label is a long sentence.
				emailLogButton.WrapText = new bool?(true);
				emailLogButton.Justify = new TextAnchor?(TextAnchor.UpperCenter);
			}
			// This is the last button in the vertical segment; the ButtonHorizontal call after it
			// appends a trailing Blank to the segment and closes it.
			this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(MainMenuBasicsTab._locFile.Get("Button_Launcher", "Return to launcher", true), MainMenuBasicsTab._locFile.Get("Button_Launcher_Tip", "Return to the launcher again to see news, view social links, read about bugs, view popular workshop items or (when available) change language", true), R_Icons.MenuLauncher.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.ReturnToLauncher();
			}));
			// Quit and Change profile share one row. The first ButtonHorizontal call opens the row
			// with no top padding, since _first is already false, and the second appends to it
			// without a separator.
			base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(MainMenuBasicsTab._locFile.Get("Button_Quit", "Quit", true), MainMenuBasicsTab._locFile.Get("Button_Quit_Tip", "Quit game", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.ExitGame();
			}));
			base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(MainMenuBasicsTab._locFile.Get("Button_ChangeProfile", "Change profile", true), MainMenuBasicsTab._locFile.Get("Button_ChangeProfile_Tip", "Change player profile", true), R_Icons.MenuChangeProfile.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.ChangeProfile();
			}));
			// The row is still open and the vertical segment is closed, so Done puts the bottom
			// padding on the row and then adds the tip of the day.
			this.Done(true);
		}

		/// <summary>
		/// Shared by every instance and assigned in the static constructor.
		/// </summary>
		public static ILocFile _locFile;
	}
}
