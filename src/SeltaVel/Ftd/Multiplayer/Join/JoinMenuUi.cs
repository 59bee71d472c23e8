/*
 * Builds the multiplayer join screen as two console windows: a server browser with one card per
 * entry in the focus's host data, and an options panel with planet status, password entry, NAT and
 * proxy toggles, refresh and join buttons, and the latest error. Labels, visibility and fading are
 * lambdas read from the JoinMenu focus each time they are evaluated, so they follow its state
 * without a rebuild. The focus's Refresh delegate triggers a full rebuild, which re-reads the host
 * list. Rising to the top of the stack requests hosts, and deactivation resets the join state and
 * saves the multiplayer profile.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Join
{
	public class JoinMenuUi : ConsoleUi<JoinMenu>
	{
		/// <summary>
		/// Loaded once by the static constructor and shared by every instance; each Get call passes
		/// an English fallback string.
		/// </summary>
		public static ILocFile _locFile;

		static JoinMenuUi()
		{
			_locFile = Localisation.Loc.GetFile("Multiplayer_JoinMenuGUI");
		}

		public JoinMenuUi(JoinMenu focus)
			: base(focus)
		{
			// Combines TriggerRebuild with any handlers already on Refresh rather than replacing
			// them, so invoking Refresh rebuilds this UI as well as running the others.
			focus.Refresh = (Action)Delegate.Combine(focus.Refresh, new Action(TriggerRebuild));
		}

		protected override void OnRisenOutOfStack()
		{
			base.OnRisenOutOfStack();
			// Requests a new host list each time this UI returns to the top of the stack.
			_focus.RequestHostList();
		}

		public override void OnDeactivateGui()
		{
			// Resetting to received clears any requesting or connecting state, so the Refresh and
			// Join buttons, which fade in any other state, are not left faded.
			_focus.state = FromTheDepths.Multiplayer.eJoinState.recieved;
			// The predicate limits the save to profile modules whose ModuleType is Multiplayer.
			PlayerProfiles.ProfileManager.Instance.Save((PlayerProfiles.IProfileModule t) => t.ModuleType == PlayerProfiles.ModuleType.Multiplayer);
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// Window 0 takes the left-hand sizing and window 1 the right-hand one; the browser
			// window is what BuildInterface returns.
			ConsoleWindow browserWindow = NewWindow(0, _locFile.Get("Area_MultiplayerJoiningOptions", "Server browser"), WindowSizing.GetLhs());
			ConsoleWindow optionsWindow = NewWindow(1, _locFile.Get("Area_Options", "Options"), WindowSizing.GetRhs());
			browserWindow.DisplayTextPrompt = (optionsWindow.DisplayTextPrompt = false);
			BuildBrowser(browserWindow);
			BuildOptions(optionsWindow);
			return browserWindow;
		}

		private void BuildBrowser(ConsoleWindow browser)
		{
			ScreenSegmentStandard screenSegmentStandard = browser.Screen.CreateStandardSegment(InsertPosition.FirstSpace);
			screenSegmentStandard.SqueezeSides = true;
			// A null HostData leaves the browser empty until a later Refresh rebuild finds hosts.
			if (_focus.HostData != null)
			{
				for (int i = 0; i < _focus.HostData.Length; i++)
				{
					MpGameData data = _focus.HostData[i];
					// The select callback passes the card's host to ServerSelected, and the
					// highlight test compares it with SelectedHost; data is declared inside the
					// loop, so each card keeps its own host.
					screenSegmentStandard.AddInterpretter(new ServerCard(data, (MpGameData h) => _focus.ServerSelected(h), (MpGameData h) => _focus.SelectedHost == h));
				}
			}
		}

		private void BuildOptions(ConsoleWindow options)
		{
			float segmentSpacing = 30f;
			ScreenSegmentHeader planetHeader = options.Screen.CreateHeader(_locFile.Get("Header_Planet", "Planet information"), null);
			planetHeader.SpaceAbove = segmentSpacing;
			ScreenSegmentStandard planetSegment = options.Screen.CreateStandardSegment(InsertPosition.FirstSpace);
			// The lambdas below read SelectedHost without a null check, so they are only shown
			// while a host is selected.
			planetHeader.SetConditionalDisplay(() => _focus.IsHostSelected);
			planetSegment.SetConditionalDisplay(() => _focus.IsHostSelected);
			planetSegment.AddInterpretter(SubjectiveDisplay<JoinMenu>.Quick(_focus, M.m((JoinMenu I) => "<<" + _locFile.Get("Info_Planet", "Planet") + ":>> " + I.SelectedHost.PlanetString))).Justify = TextAnchor.UpperLeft;
			planetSegment.AddInterpretter(SubjectiveDisplay<JoinMenu>.Quick(_focus, M.m((JoinMenu I) => "<<" + _locFile.Get("Info_Map", "Map") + ":>> " + I.SelectedHost.MapName))).Justify = TextAnchor.UpperLeft;
			// HasPlanet gives the found message; otherwise HasOutOfDataPlanet picks between the
			// out-of-date and no-match warnings.
			planetSegment.AddInterpretter(SubjectiveDisplay<JoinMenu>.Quick(_focus, M.m((JoinMenu I) => (!I.SelectedHost.HasPlanet) ? (I.SelectedHost.HasOutOfDataPlanet ? _locFile.Get("Label_PlanetVersionOutOfDate", "<!Planet version out of date... you cannot join this game.!>") : _locFile.Get("Label_NoMatchingPlanet", "<!No matching planet. You cannot join this game.!>")) : _locFile.Get("Label_PlanetFound", "<<Planet found!>>"))));
			string passwordLabel = _locFile.Get("Info_Password", "Password");
			ScreenSegmentStandard passwordSpace = options.Screen.CreateSpace();
			ScreenSegmentHeader passwordHeader = options.Screen.CreateHeader(passwordLabel);
			ScreenSegmentStandardHorizontal passwordSegment = options.Screen.CreateStandardHorizontalSegment();
			// Space, header and input share one condition so they appear and disappear together.
			passwordSpace.SetConditionalDisplay(() => _focus.IsHostPasswordProtected);
			passwordHeader.SetConditionalDisplay(() => _focus.IsHostPasswordProtected);
			passwordSegment.SetConditionalDisplay(() => _focus.IsHostPasswordProtected);
			passwordSegment.AddInterpretter(TextInput<JoinMenu>.Quick(_focus, M.m((JoinMenu I) => I.Options.PasswordGuess), passwordLabel, null, delegate(JoinMenu I, string s)
			{
				// Input is cut to 24 characters, and the beep plays only when the stored guess
				// actually changes.
				s = Strings.ShortenString(s, 24);
				if (s != I.Options.PasswordGuess)
				{
					I.Options.PasswordGuess = s;
					GUISoundManager.GetSingleton().PlayBeep();
				}
			}));
			ScreenSegmentStandard natSpace = options.Screen.CreateSpace();
			string natTip = _locFile.Get("Tip_NatFacilitatorIsNotWorking", "Sometimes the NAT Facilitator is not working, or the host has port forwarded and NAT is not necessary. If joining fails with NAT then try without.");
			ScreenSegmentHeader natHeader = options.Screen.CreateHeader(_locFile.Get("Header_Nat", "NAT"), new ToolTip(natTip, 200f));
			ScreenSegmentStandardHorizontal natSegment = options.Screen.CreateStandardHorizontalSegment();
			// The toggle is inverted: ticking it passes b = true, which stores UseNat = false, and
			// the getter reports !UseNat; the join button then reads "Try without NAT".
			natSegment.AddInterpretter(SubjectiveToggle<JoinMenu>.Quick(_focus, _locFile.Get("Toggle_RemoveNAT", "Disable NAT punch-through"), new ToolTip(natTip, 200f), (JoinMenu I, bool b) => I.UseNat = !b, (JoinMenu I) => !I.UseNat));
			natSpace.SetConditionalDisplay(() => _focus.IsHostUsingNat);
			natHeader.SetConditionalDisplay(() => _focus.IsHostUsingNat);
			natSegment.SetConditionalDisplay(() => _focus.IsHostUsingNat);
			// Each build clears UseProxyServerToJoin.
			_focus.Options.UseProxyServerToJoin = false;
			// When the proxy feature is locked, no toggle is built and JoinViaProxyServer is
			// forced false, so an earlier true value cannot stay active with no control to change
			// it.
			if (!Constants.FeatureRelease.IsLocked("proxy"))
			{
				ScreenSegmentStandard proxySpace = options.Screen.CreateSpace();
				ScreenSegmentStandardHorizontal proxySegment = options.Screen.CreateStandardHorizontalSegment();
				proxySegment.AddInterpretter(SubjectiveToggle<JoinMenu>.Quick(_focus, _locFile.Get("Toggle_ProxyServer", "Join via server's proxy server"), new ToolTip(_locFile.Get("Toggle_ProxyServer_Tip", "The server is using the FTD proxy server to host... toggle this option to connect via it or untoggle it to (try to) connect directly to the host."), 200f), (JoinMenu I, bool b) => I.Options.JoinViaProxyServer = b, (JoinMenu I) => I.Options.JoinViaProxyServer));
				// This condition reads SelectedHost directly, so it checks for null first.
				proxySpace.SetConditionalDisplay(() => _focus.SelectedHost != null && _focus.SelectedHost.IsUsingProxy);
				proxySegment.SetConditionalDisplay(() => _focus.SelectedHost != null && _focus.SelectedHost.IsUsingProxy);
			}
			else
			{
				_focus.Options.JoinViaProxyServer = false;
			}
			options.Screen.CreateSpace();
			options.Screen.CreateHeader(_locFile.Get("Header_Controls", "Controls"));
			ScreenSegmentStandardHorizontal controlsSegment = options.Screen.CreateStandardHorizontalSegment();
			controlsSegment.SqueezeSides = true;
			controlsSegment.SpaceBelow = segmentSpacing;
			controlsSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
			controlsSegment.AddInterpretter(RefreshButton()).PrescribedMinWidth = new FractionalSizing(0.15f);
			// The label checks in order: any state other than received gives connecting, connected
			// or unknown; otherwise full, then no planet, then a protected host with an empty
			// guess, then the NAT variant. Example: received, not full, has planet, protected,
			// guess empty gives "Enter a password in the box above".
			SubjectiveButton<JoinMenu> joinButton = controlsSegment.AddInterpretter(new SubjectiveButton<JoinMenu>(_focus, M.m((JoinMenu I) => (I.state != FromTheDepths.Multiplayer.eJoinState.recieved) ? ((I.state == FromTheDepths.Multiplayer.eJoinState.connecting) ? _locFile.Get("Button_Connecting", "Connecting!") : ((I.state != FromTheDepths.Multiplayer.eJoinState.connected) ? _locFile.Get("Button_Unknown", "Unknown condition") : _locFile.Get("Button_Connected", "Connected"))) : (I.SelectedHost.Full ? _locFile.Get("Button_ServerFull", "Server Full") : (I.SelectedHost.HasPlanet ? ((!I.SelectedHost.PasswordProtected || !string.IsNullOrEmpty(I.Options.PasswordGuess)) ? (I.SelectedHost.UseNat ? ((!I.UseNat) ? _locFile.Get("Button_JoinWithoutNAT", "Join! [Try without NAT]") : _locFile.Get("Button_JoinWithNAT", "Join! [Using NAT]")) : _locFile.Get("Button_Join", "Join!")) : _locFile.Get("Button_PasswordIn", "Enter a password in the box above")) : _locFile.Get("Button_NoPlanet", "No Planet")))), null, null, delegate(JoinMenu I)
			{
				I.Join();
			}));
			joinButton.SetConditionalDisplayFunction(() => _focus.IsHostSelected);
			joinButton.PrescribedMinWidth = new FractionalSizing(0.15f);
			// The fade test matches the blocking branches of the label: any state other than
			// received, a full server, no planet, or a missing password. The NAT choice never
			// fades the button.
			joinButton.FadeOut = M.m((JoinMenu I) => I.state != FromTheDepths.Multiplayer.eJoinState.recieved || I.SelectedHost.Full || !I.SelectedHost.HasPlanet || (I.SelectedHost.PasswordProtected && string.IsNullOrEmpty(I.Options.PasswordGuess)));
			ScreenSegmentStandard errorSegment = options.Screen.CreateStandardSegment(InsertPosition.FirstSpace);
			// Elapsed time is rounded to whole seconds; with ErrorMessageTime 10.2 and Time.time
			// 14.9, the difference 4.7 shows as 5.
			errorSegment.AddInterpretter(new SubjectiveDisplay<JoinMenu>(_focus, M.m((JoinMenu I) => _locFile.Format("String_SecondsAgo", "Error: {0} ({1} seconds ago)", I.ErrorMessage, Mathf.Round(Time.time - I.ErrorMessageTime).ToString())), null));
			// Hidden while ErrorMessage is null or empty.
			errorSegment.SetConditionalDisplay(() => !string.IsNullOrEmpty(_focus.ErrorMessage));
		}

		public SubjectiveButton<JoinMenu> RefreshButton()
		{
			// Reads "Refreshing!" only in the requesting state and "Refresh" in every other state.
			SubjectiveButton<JoinMenu> subjectiveButton = new SubjectiveButton<JoinMenu>(_focus, M.m((JoinMenu I) => (I.state == FromTheDepths.Multiplayer.eJoinState.requesting) ? _locFile.Get("Button_Refreshing", "Refreshing!") : _locFile.Get("Button_Refresh", "Refresh")), null, null, delegate(JoinMenu I)
			{
				I.RequestHostList();
			});
			// Faded in every state except received, so it also fades while a join is connecting or
			// connected, not only during a request.
			subjectiveButton.FadeOut = M.m((JoinMenu I) => _focus.state != FromTheDepths.Multiplayer.eJoinState.recieved);
			return subjectiveButton;
		}
	}
}
