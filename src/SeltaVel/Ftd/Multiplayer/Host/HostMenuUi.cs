/*
 * Builds the multiplayer hosting window: name, comment, password and player-count controls bound
 * to the focused HostMenu's Options model, a row of host-state buttons, readouts from the
 * TestConnection singleton, and port, NAT and proxy settings. Each control reads and writes
 * through lambdas evaluated against its subject, so the window shows current model and test state.
 * Settings edited here are saved when the GUI deactivates, by saving the profile data whose module
 * type is Multiplayer.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Unity;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Host
{
	public class HostMenuUi : ConsoleUi<HostMenu>
	{
		/// <summary>
		/// Shared by all instances; every Get or Format call passes an English fallback string
		/// beside the key.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Multiplayer_HostMenuGUI");

		public HostMenuUi(HostMenu focus) : base(focus)
		{
		}

		/// <summary>
		/// The predicate limits the save to profile entries with ModuleType.Multiplayer, so leaving
		/// this menu stores only multiplayer settings.
		/// </summary>
		public override void OnDeactivateGui()
		{
			// Save settings to profile
			ProfileManager.Instance.Save(p => p.ModuleType == ModuleType.Multiplayer);
		}

		public HostMenu Internals
		{
			get => _focus;
		}

		#region Creation

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// Used both as the blank gap between entry groups and as the padding above and below
			// segments.
			const float spaceBetweenEntries = 30f;
			ConsoleWindow hostWindow = NewWindow(0, _locFile.Get("Area_MultiplayerHostingCommonOptions", "Hosting options", true), WindowSizing.GetCentralNarrowTall());
			hostWindow.DisplayTextPrompt = false;
			hostWindow.DisplayStoreForLaterButton = false;

			ScreenSegmentStandard labelAndTextBoxForOptions = hostWindow.Screen.CreateStandardSegment();
			labelAndTextBoxForOptions.SpaceAbove = spaceBetweenEntries;

			labelAndTextBoxForOptions.AddInterpretter(TextInput<MMultiplayer>.Quick(_focus.Options, M.m<MMultiplayer>(I => I.GameName), _locFile.Get("Label_GameName", "Game Name:", true), null,
				delegate(MMultiplayer I, string s)
				{
					// An empty name becomes "New game"; other input is cut to 64 characters. The
					// beep and assignment happen only when the result differs, so submitting an
					// unchanged name is silent.
					s = s.Length != 0 ? Strings.ShortenString(s, 64, "") : "New game";
					if (s != I.GameName)
					{
						GUISoundManager.GetSingleton().PlayBeep();
						I.GameName = s;
					}
				}));
			labelAndTextBoxForOptions.AddInterpretter(TextInput<MMultiplayer>.Quick(_focus.Options, M.m<MMultiplayer>(I => I.GameComments), _locFile.Get("Label_Comments", "Comments:", true), null,
				delegate(MMultiplayer I, string s)
				{
					// Comments are cut to 128 characters; unlike the game name, an empty value is
					// kept as empty.
					s = Strings.ShortenString(s, 128, "");
					if (s != I.GameComments)
					{
						GUISoundManager.GetSingleton().PlayBeep();
						I.GameComments = s;
					}
				}));
			labelAndTextBoxForOptions.AddInterpretter(TextInput<MMultiplayer>.Quick(_focus.Options, M.m<MMultiplayer>(I => I.GamePassword), _locFile.Get("Label_Password", "Password (optional):", true), null,
				delegate(MMultiplayer I, string s)
				{
					// Passwords are cut to 24 characters, and an empty string is accepted because
					// the password is optional.
					s = Strings.ShortenString(s, 24, "");
					if (I.GamePassword != s)
					{
						GUISoundManager.GetSingleton().PlayBeep();
						I.GamePassword = s;
					}
				}));
			labelAndTextBoxForOptions.AddInterpretter(new Blank(spaceBetweenEntries));
			// The slider runs from 1 to the constants' MaximumPlayers in steps of 1; the setter
			// truncates the float to int, so 4.0 becomes 4.
			labelAndTextBoxForOptions.AddInterpretter(SubjectiveFloatClamped<MMultiplayer>.Quick(_focus.Options, 1f, (float)MultiplayerManager.Instance.Constants.MaximumPlayers, 1f, M.m<MMultiplayer>(I => I.PlayerLimit), _locFile.Get("Label_Players", "Players: ", true),
				delegate(MMultiplayer I, float f)
				{
					I.PlayerLimit = (int)f;
				}, null));

			hostWindow.Screen.CreateSpace();

			ScreenSegmentStandard hostStateSegment = hostWindow.Screen.CreateStandardSegment();
			// The chained assignment gives the segment 30 units of space both above and below.
			hostStateSegment.SpaceBelow = (hostStateSegment.SpaceAbove = spaceBetweenEntries);
			hostStateSegment.SqueezeSides = true;
			// One sizing instance is shared by all three state buttons, giving each a minimum
			// width of 30% of the width dimension.
			FractionalSizing fractionalSizing = new FractionalSizing(0.3f, Dimension.W);
			hostStateSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
			SubjectiveButton<HostMenu> hostButton = hostStateSegment.AddInterpretter(new SubjectiveButton<HostMenu>(_focus, M.m<HostMenu>(I => !I.CanHost ? _locFile.Get("Button_NoMapsCampaigns", "No valid multiplayer maps/campaigns!", true) : _locFile.Get("Button_HostGame", "Host Game!", true)), null, null, delegate(HostMenu I)
			{
				I.HostGame();
			}, Array.Empty<string>()));
			hostButton.FadeOut = M.m<HostMenu>(I => !I.CanHost);
			hostButton.SetConditionalDisplayFunction(() => _focus.HostingState == eHostState.idle || _focus.HostingState == eHostState.failed);
			hostButton.PrescribedMinWidth = fractionalSizing;
			// Always faded to show a waiting state, yet clicking it calls the static CancelHost to
			// abort registration.
			SubjectiveButton<HostMenu> contactingServerButton = hostStateSegment.AddInterpretter(SubjectiveButton<HostMenu>.Quick(_focus, _locFile.Get("Button_ContactingServer", "Contacting server!", true), null, delegate(HostMenu I)
			{
				HostMenu.CancelHost();
			}));
			contactingServerButton.SetConditionalDisplayFunction(() => _focus.HostingState == eHostState.registering);
			contactingServerButton.FadeOut = M.m<HostMenu>(true);
			contactingServerButton.PrescribedMinWidth = fractionalSizing;
			SubjectiveButton<HostMenu> alreadyHostingButton = hostStateSegment.AddInterpretter(SubjectiveButton<HostMenu>.Quick(_focus, _locFile.Get("Button_AlreadyHosting", "Already hosting a server.", true), null, delegate(HostMenu I)
			{
				HostMenu.CancelHost();
			}));
			alreadyHostingButton.SetConditionalDisplayFunction(() => _focus.HostingState == eHostState.registered);
			alreadyHostingButton.FadeOut = M.m<HostMenu>(true);
			alreadyHostingButton.PrescribedMinWidth = fractionalSizing;
			SubjectiveDisplay<HostMenu> errorStringDisplay = hostStateSegment.AddInterpretter(SubjectiveDisplay<HostMenu>.Quick(_focus, M.m<HostMenu>(I => I.ErrorString)));
			// The error line takes up space only when ErrorString holds text.
			errorStringDisplay.SetConditionalDisplayFunction(() => !string.IsNullOrEmpty(_focus.ErrorString));

			hostWindow.Screen.CreateSpace();

			hostWindow.Screen.CreateHeader(_locFile.Get("Area_NetworkSuitabilityResults", "Network suitability results", true), null);
			TestConnection testConnection = TestConnection.Instance;
			ScreenSegmentStandard messageScreen = hostWindow.Screen.CreateStandardSegment();
			messageScreen.SpaceBelow = spaceBetweenEntries;
			// Status and test message are rebuilt from the TestConnection singleton on each read;
			// the second and third lambdas read the captured testConnection, which is the same
			// instance as their subject.
			SubjectiveDisplay<TestConnection> displayTestingResult = messageScreen.AddInterpretter(SubjectiveDisplay<TestConnection>.Quick(testConnection, M.m<TestConnection>(I => _locFile.Format("Label_Status", "<<Status:>> {0}", new object[] { I.testStatus }))));
			displayTestingResult.Justify = new TextAnchor?(TextAnchor.UpperLeft);
			SubjectiveDisplay<TestConnection> displayTestMessage = messageScreen.AddInterpretter(SubjectiveDisplay<TestConnection>.Quick(testConnection, M.m<TestConnection>(I => "<i>" + _locFile.Format("Label_TestResult", "<<Test result:>> {0}", new object[] { testConnection.testMessage }) + "</i>")));
			displayTestMessage.Justify = new TextAnchor?(TextAnchor.UpperLeft);
			SubjectiveDisplay<TestConnection> natRecommendation = messageScreen.AddInterpretter(SubjectiveDisplay<TestConnection>.Quick(testConnection, M.m<TestConnection>(I => "<b>" + testConnection.shouldEnableNatMessage + "</b>")));

			ScreenSegmentStandardHorizontal connectionOptionsSegment = hostWindow.Screen.CreateStandardHorizontalSegment();
			connectionOptionsSegment.SpaceBelow = (connectionOptionsSegment.SpaceAbove = spaceBetweenEntries);
			connectionOptionsSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
			connectionOptionsSegment.SqueezeSides = true;

			// Clamped to 1–65535, the usable port range excluding 0; the float from the slider is
			// truncated to int.
			connectionOptionsSegment.AddInterpretter(SubjectiveFloatClamped<MMultiplayer>.Quick(_focus.Options, 1f, 65535f, 1f, M.m<MMultiplayer>(I => (float)I.Port), _locFile.Get("Label_Port", "Port: <<{0}>>", true), delegate(MMultiplayer I, float f)
			{
				I.Port = (int)f;
			}, _locFile.Get("Label_Port_Tip", "Pick a port to host on.", true)));
			// Before the test finishes the label carries the "(If applicable)" suffix; afterwards
			// it reads plainly when NAT is in use, or is empty otherwise. The empty case is never
			// seen because the display condition below hides the toggle then.
			var disableNat = connectionOptionsSegment.AddInterpretter(new SubjectiveToggle<MMultiplayer>(
				_focus.Options, 
				M.m<MMultiplayer>(I => TestConnection.Instance.doneTesting ? (TestConnection.Instance.UseNatActual ? _locFile.Get("Toggle_ManuallyDisableNat2", "Manually disable NAT", true) : "") : _locFile.Get("Toggle_ManuallyDisableNat", "Manually disable NAT (If applicable)", true)),
				M.m<MMultiplayer>(new ToolTip(_locFile.Get("Tip_OptionToManuallyBypass", "If you've port forwarded or suspect the FtD NAT Facilitator is not working you can manually disable it's use. This will allow clients to try and connect directly to your server. Clients will also have the option to manually bypass the NAT Facilitator when they try to connect to your server", true), 200f)), 
				delegate(MMultiplayer I, bool b)
				{
					I.DisableNat = b;
				}, 
				null,
				(MMultiplayer I) => I.DisableNat, 
				Array.Empty<string>()));
			
			// Hide if connection test is complete and NAT is not available
			disableNat.SetConditionalDisplayFunction(() =>
			{
				// Visible while testing is still in progress, or once the test finds NAT in use.
				return TestConnection.Instance.doneTesting == false || TestConnection.Instance.UseNatActual == true;
			});
			
			// The proxy toggle is offered only when the "proxy" feature is not locked.
			if (!FeatureRelease.IsLocked("proxy"))
			{
				var forceProxy = connectionOptionsSegment.AddInterpretter(SubjectiveToggle<MMultiplayer>.Quick(_focus.Options, _locFile.Get("Toggle_HostOnProxyServer", "Host on proxy server", true), new ToolTip(_locFile.Get("Toggle_HostOnProxyServer_Tip", "Use a proxy server for hosting", true)), delegate(MMultiplayer I, bool b)
				{
					I.UseProxyServerToHost = b;
				}, (MMultiplayer I) => I.UseProxyServerToHost));
			}
			else
			{
				// With the feature locked the option is forced to false, so a value stored earlier
				// does not stay set while its toggle is absent.
				_focus.Options.UseProxyServerToHost = false;
			}

			// The caller receives the fully built window; no controls are added after this point.
			return hostWindow;
		}

		#endregion
	}
}
