/*
 * Builds the main menu console and draws its decorations. BuildInterface makes a five-tab main
 * window and, when needed, an alerts window. OnGui paints a tilted, swaying logo with the version
 * string beneath it. The alerts window exists only if there are mod problems, missing read or
 * write access to the save root, or a Steam error string. LateUpdateWhenActive refreshes the main
 * window title on each call. When the screen size differs from the one BuildInterface recorded, it
 * sets _screenResized for the duration of a TriggerRebuild call.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Widgets;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Game;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Screens;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class MainMenuUi : ConsoleUi<MainMenu>
	{
		static MainMenuUi()
		{
			MainMenuUi._locFile = Loc.GetFile("Menu_MainMenuUI");
		}

		public MainMenuUi(MainMenu focus) : base(focus)
		{
			// Under unit testing the widget assets are not loaded, so _widgets and _feedSizeFinder
			// stay null.
			if (!Constants.Get.IsUnitTesting)
			{
				this._widgets = LazyLoader.MainMenuWidgets.Get();
				this._feedSizeFinder = new SizeRequiredFinder(this._widgets.STYLE_Bugs, new GUIContent(MainMenuUi._locFile.Get("GUI_Bugs", "BUGS", true)));
			}
		}

		public override void OnGui()
		{
			base.OnGui();
			float requiredHeight;
			float requiredWidth;
			this._feedSizeFinder.FindSizes(out requiredHeight, out requiredWidth);
			int screenWidth = Screen.width;
			int screenHeight = Screen.height;
			int margin = 20;
			// The logo height is 20% of the screen width, and its width follows the texture's
			// aspect. It sits 20 from the top and right edges. For example, a 1920-wide screen and
			// a 2:1 texture give a 384-tall, 768-wide logo at x = 1920 − 768 − 20 = 1132.
			float logoHeight = (float)screenWidth * 0.2f;
			using (RotatedUi rotatedUi = new RotatedUi(CameraManager.GetSingleton().CameraTransformer))
			{
				float aspect = (float)this._widgets.FtdLogo.width / (float)this._widgets.FtdLogo.height;
				Rect rect = new Rect((float)screenWidth - logoHeight * aspect - (float)margin, (float)margin, aspect * logoHeight, logoHeight);
				// Both elements rotate about the same rect. The logo's angle is 10 + sin(time), so
				// it swings between 9 and 11. The version label's angle is 10 + 2·sin(time), so it
				// swings between 8 and 12.
				rotatedUi.RotateGuiElement(rect, 10f + Mathf.Sin(Time.time), delegate()
				{
					GUI.DrawTexture(rect, this._widgets.FtdLogo, ScaleMode.ScaleToFit);
					return false;
				});
				GUIStyle style = this._widgets.STYLE_Text;
				// GUIStyle is a reference type, so this sets the font size on the widget asset's
				// own style object.
				style.fontSize = ConsoleStyles.Instance.FontSize * 2;
				rotatedUi.RotateGuiElement(rect, 10f + Mathf.Sin(Time.time) * 2f, delegate()
				{
					// The label starts three quarters of the way down the logo rect and is given a
					// height of 240.
					Rect position = rect;
					position.y += position.height * 0.75f;
					position.height = 240f;
					string text = Constants.Get.Game.VersionStringWithBuild;
					// Any Steam branch other than "public" is added in italics on a second line.
					if (SteamWrapper.Instance.BetaBranch() != "public")
					{
						text = text + "\n<i>(" + SteamWrapper.Instance.BetaBranch() + ")</i>";
					}
					GUI.Label(position, new GUIContent(text), style);
					return false;
				});
			}
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			base.GuiSettings.AllowSidebars = true;
			base.GuiSettings.PausesPlay = true;
		}

		/// <summary>
		/// Left empty so Escape cannot close the main menu; nothing would bring it back.
		/// </summary>
		public override void EscapePressed()
		{
		}

		/// <summary>
		/// Records the screen size this build was made for, which LateUpdateWhenActive compares
		/// against. Each window is created once, with ids 0 and 1, and reused afterwards. Later
		/// builds clear its screen and call SetSizeAndPosition only while _screenResized is set, so
		/// an ordinary rebuild leaves its current size and position alone. The main window is
		/// returned on every path.
		/// </summary>
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			this._screenWidthWhenMade = Screen.width;
			this._screenHeightWhenMade = Screen.height;
			string text = MainMenuUi._locFile.Format("Welcome", "Welcome to FTD v{0}", new object[]
			{
				Constants.Get.Game.VersionStringWithBuild
			});
			IRectangle mainRectangle = new ScaledRectangle(10f, 10f, 400f, 770f);
			if (this._mainWindow == null)
			{
				this._mainWindow = base.NewWindow(0, text, mainRectangle);
			}
			else
			{
				this._mainWindow.Screen.ClearAndReset();
				if (this._screenResized)
				{
					this._mainWindow.SetSizeAndPosition(mainRectangle, false);
				}
			}
			this._mainWindow.DisplayTextPrompt = false;
			this._mainWindow.DisplayStoreForLaterButton = false;
			this._mainWindow.DisplayAnImage = true;
			this._mainWindow.SetMultipleTabs(new SuperScreen[]
			{
				new MainMenuBasicsTab(this._mainWindow, this._focus),
				new MainMenuSinglePlayerTab(this._mainWindow, this._focus),
				new MainMenuMultiplayerTab(this._mainWindow, this._focus),
				new MainMenuContentTab(this._mainWindow, this._focus),
				new MainMenuSettingsTab(this._mainWindow, this._focus)
			});
			// When none of the alert conditions holds, the method returns here and the alerts
			// window is not created, cleared or filled.
			if (ModProblems.Count <= 0 && this._permissionChecker.ReadAccess && this._permissionChecker.WriteAccess && SteamWrapper.Instance.steamErorrString == "")
			{
				return this._mainWindow;
			}
			IRectangle alertsRectangle = new ScaledRectangle(870f, 590f, 400f, 190f);
			if (this._alertsWindow == null)
			{
				this._alertsWindow = base.NewWindow(1, MainMenuUi._locFile.Get("WindowTitle_Alerts", "Alerts", true), alertsRectangle);
			}
			else
			{
				this._alertsWindow.Screen.ClearAndReset();
				if (this._screenResized)
				{
					this._alertsWindow.SetSizeAndPosition(alertsRectangle, false);
				}
			}
			this._alertsWindow.DisplayStoreForLaterButton = false;
			this._alertsWindow.DisplayTextPrompt = false;
			if (ModProblems.Count > 0)
			{
				foreach (KeyValuePair<string, ModProblem> keyValuePair in ModProblems.AllModProblems)
				{
					ScreenSegmentStandardHorizontal modProblemSegment = this._alertsWindow.Screen.CreateStandardHorizontalSegment();
					((StringDisplay)modProblemSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(keyValuePair.Value.ToString(), MainMenuUi._locFile.Get("Prompt_ModHasIssue", "One of your mods has an issue- that issue is listed here", true)))).WrapText = new bool?(true);
					// probCache holds this iteration's problem for the display-condition lambda.
					// The button is shown only while that problem's Guid differs from Guid.Empty.
					// The button label follows IsEnabled, and pressing the button flips the
					// enabled state.
					ModProblem probCache = keyValuePair.Value;
					((InterpretterAbstract)modProblemSegment.AddInterpretter<SubjectiveButton<ModProblem>>(new SubjectiveButton<ModProblem>(keyValuePair.Value, M.m<ModProblem>((ModProblem I) => (!I.IsEnabled()) ? MainMenuUi._locFile.Get("Button_ModDisabledInFuture", "Mod disabled in future", true) : MainMenuUi._locFile.Get("Button_DisableMod", "Disable mod", true)), M.m<ModProblem>(new ToolTip(MainMenuUi._locFile.Get("Prompt_ModHasIssue_Tip", "You can disable this mod from loading in future by pressing this button. The mod can be re-enabled from the Create Mods button in the content tab", true), 200f)), null, delegate(ModProblem I)
					{
						I.SetEnabled(!I.IsEnabled());
					}, new string[0]))).SetConditionalDisplayFunction(() => probCache.Guid != Guid.Empty);
				}
			}
			// If either access is missing, both the Read and the Write denied labels are added,
			// and they share one explanation text.
			if (!this._permissionChecker.ReadAccess || !this._permissionChecker.WriteAccess)
			{
				ScreenSegmentStandardHorizontal accessProblemSegment = this._alertsWindow.Screen.CreateStandardHorizontalSegment();
				accessProblemSegment.SpaceAbove = 30f;
				accessProblemSegment.SpaceBelow = 30f;
				string accessProblemExplanation = MainMenuUi._locFile.Get("Error_NoRW", "You don't have READ/WRITE access to Documents/From the Depths. This is a serious and uncommon problem usually associated with an antivirus program blocking access. You won't be able to load your profile or designs until this is fixed. To change the save location create a file called SaveLocation.txt and place it next to the FTD executable (inside the Steam installation folder). Inside that text file (edit with Notepad) write the path you'd like to save at instead. For example, make C:/FTD and inside the file write C:/FTD and then save the file.", true);
				accessProblemSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(MainMenuUi._locFile.Get("Error_NoR", "<b>Read Access Denied</b>", true), accessProblemExplanation));
				accessProblemSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(MainMenuUi._locFile.Get("Error_NoW", "<b>Write Access Denied</b>", true), accessProblemExplanation));
			}
			if (SteamWrapper.Instance.steamErorrString != "")
			{
				// The Steam error string is shown as it is, in red.
				ScreenSegmentStandard steamErrorSegment = this._alertsWindow.Screen.CreateStandardSegment(InsertPosition.OnCursor);
				StringDisplay stringDisplay = steamErrorSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(SteamWrapper.Instance.steamErorrString));
				stringDisplay.TextColor = M.m<Color>(Color.red);
			}
			return this._mainWindow;
		}

		public override void LateUpdateWhenActive()
		{
			if (this._mainWindow != null)
			{
				string str = "";
				if (SteamWrapper.Instance.BetaBranch() != "public")
				{
					str = "<color=cyan>(" + SteamWrapper.Instance.BetaBranch() + ")</color>";
				}
				// The title is rebuilt on each call, so it follows the current Steam branch and
				// player name. The name is passed through Strings.ShortenString with a limit of
				// 12. A non-public branch adds a cyan "(branch)" after the version.
				string name = MainMenuUi._locFile.Format("WelcomeName", "Welcome to FTD v{0}{1}, {2}", new object[]
				{
					Constants.Get.Game.VersionStringWithBuild,
					str,
					Strings.ShortenString(Constants.Get.ProfilePaths.PlayerName, 12, "")
				});
				this._mainWindow.Name = name;
				// Both sizes start at -1 and are set by BuildInterface, so the first size change
				// after a build triggers one rebuild. The flag is true only during the
				// TriggerRebuild call, so only a resize-driven build resets window sizes and
				// positions.
				if (this._screenWidthWhenMade != Screen.width || this._screenHeightWhenMade != Screen.height)
				{
					this._screenResized = true;
					base.TriggerRebuild();
					this._screenResized = false;
				}
			}
		}

		public static ILocFile _locFile;

		/// <summary>
		/// Built with the instance from the permanent root directory. BuildInterface reads its
		/// ReadAccess and WriteAccess.
		/// </summary>
		private readonly PermissionChecker _permissionChecker = new PermissionChecker(Constants.Get.PermanentPaths.RootDir().ToString());

		private ConsoleWindow _mainWindow = null;

		private ConsoleWindow _alertsWindow = null;

		private SO_MainMenuWidgets _widgets;

		private SizeRequiredFinder _feedSizeFinder;

		private int _screenWidthWhenMade = -1;

		private int _screenHeightWhenMade = -1;

		private bool _screenResized = false;
	}
}
