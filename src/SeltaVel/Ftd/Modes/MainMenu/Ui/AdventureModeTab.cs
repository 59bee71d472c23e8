/*
 * Builds the in-game menu tab for adventure mode, with every label and tooltip taken from one
 * static localisation file. The constructor sets the tab title. Build adds the mode description
 * and a column of action buttons, then one exit button chosen by network role, then a progress
 * line. Each button delegate takes the main menu and calls one of its actions, except Resume,
 * which only closes the window.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using System;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class AdventureModeTab : MainMenuAbstractTab
	{
		/// <summary>
		/// Each Get pairs a localisation key with English default text, so the title and tooltip
		/// come from _locFile.
		/// </summary>
		public AdventureModeTab(ConsoleWindow window, global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(window, focus)
		{
			this.Name = new Content(AdventureModeTab._locFile.Get("WindowTitle", "Adventure", true), new ToolTip(AdventureModeTab._locFile.Get("WindowTitle_Tip", "Core options are here", true), 200f));
		}

		public override void Build()
		{
			this.ModeDescription(AdventureModeTab._locFile.Get("ModeDescription", "The world has been fractured between a billion planes of existance and ships all of all nations are trying to survive by salvaging from each other and searching for a way out. Green warp gates bring you to lower levels whilst red ones bring you higher. Blue warp gates plunge jump you to a far higher but empty warp plane. Great for refitting your ship but beware the difficulty level of the next plane you jump to. Eastern gates jump you to worlds with warp storms (poor weather but more exciting gates).", true));
			this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(AdventureModeTab._locFile.Get("Button_Resume", "Resume adventure", true), AdventureModeTab._locFile.Get("Button_Resume_Tip", "Return to the adventure", true), R_Icons.MenuResume.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				// Resume calls nothing on the menu; it only closes the console window that hosts
				// this tab.
				base.Window.CloseWindow();
			}));
			this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(AdventureModeTab._locFile.Get("Button_SaveVehicle", "Save vehicle", true), AdventureModeTab._locFile.Get("Button_SaveVehicle_Tip", "Save your vehicle", true), R_Icons.MenuSaveVehicle.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SaveVehicle();
			}));
			this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(AdventureModeTab._locFile.Get("Button_SaveProgress", "Save progress (one slot!)", true), AdventureModeTab._locFile.Get("Button_SaveProgress_Tip", "Save your progress- note that each adventure only has one save slot.", true), R_Icons.MenuSaveAdventure.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SaveAdventure();
			}));
			this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(AdventureModeTab._locFile.Get("Button_OpenManual", "Open manual", true), AdventureModeTab._locFile.Get("Button_OpenManual_Tip", "Open the manual", true), R_Icons.MenuOpenManual.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenManual();
			}));
			this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(AdventureModeTab._locFile.Get("Button_Options", "Options", true), AdventureModeTab._locFile.Get("Button_Options_Tip", "Open the options panel", true), R_Icons.MenuOptions.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenOptions();
			}));
			// Only the first matching network state adds an exit button; if none of
			// IsDisconnected, IsClient or IsServer is true, the tab has no exit button at all.
			// Each label is a getter built by passing the localised text to the menu's
			// UnsavedCampaign, not a fixed string.
			if (Net.IsDisconnected)
			{
				this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => I.UnsavedCampaign(AdventureModeTab._locFile.Get("Button_MainMenu", "Main menu", true))), AdventureModeTab._locFile.Get("Button_MainMenu_Tip", "Return to main menu", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
				{
					I.ReturnToMainMenu(true);
				}));
			}
			else if (Net.IsClient)
			{
				this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => I.UnsavedCampaign(AdventureModeTab._locFile.Get("Button_LeaveSession", "Leave multiplayer session", true))), AdventureModeTab._locFile.Get("Button_LeaveSession_Tip", "Return to main menu, leaving this multiplayer session", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
				{
					I.ReturnToMainMenuAsClient();
				}));
			}
			else if (Net.IsServer)
			{
				this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => I.UnsavedCampaign(AdventureModeTab._locFile.Get("Button_ReturnToLobby", "Return to lobby", true))), AdventureModeTab._locFile.Get("Button_ReturnToLobby_Tip", "Return to the lobby with your clients", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
				{
					I.ReturnToMultiplayerLobby();
				}));
			}
			// The text comes from a lambda, so it is produced each time the getter is invoked, and
			// it is empty until the adventure's primary force exists. Argument order differs from
			// placeholder order: index 1 is difficulty and index 2 is plane type, so the template
			// names {2} before {1}. Each axis shows the absolute value returned by Rounding.R0 and
			// a direction picked by its sign. An x of -350 gives "350m West" and a z of 120 gives
			// "120m North". Zero falls to West or South because the test is <= 0.
			this.Button<SubjectiveDisplay<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveDisplay<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => (!InstanceSpecification.i.Adventure.PrimaryForceExists) ? "" : AdventureModeTab._locFile.Format("ProgressDisplay", "{0} in warp plane of type {2}. Warp difficulty {1}. {3}m {4} and {5}m {6}.", new object[]
			{
				Conversions.FloatToTimeString(InstanceSpecification.i.Adventure.TimeInWarpPlane),
				InstanceSpecification.i.Adventure.WarpPlaneDifficulty,
				InstanceSpecification.i.Adventure.CurrentPlaneType.ToString(),
				Math.Abs(Rounding.R0(InstanceSpecification.i.Adventure.PrimaryForceUniversePosition.x)),
				(Rounding.R0(InstanceSpecification.i.Adventure.PrimaryForceUniversePosition.x) <= 0.0) ? AdventureModeTab._locFile.Get("West", "West", true) : AdventureModeTab._locFile.Get("East", "East", true),
				Math.Abs(Rounding.R0(InstanceSpecification.i.Adventure.PrimaryForceUniversePosition.z)),
				(Rounding.R0(InstanceSpecification.i.Adventure.PrimaryForceUniversePosition.z) <= 0.0) ? AdventureModeTab._locFile.Get("South", "South", true) : AdventureModeTab._locFile.Get("North", "North", true)
			})), M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(AdventureModeTab._locFile.Get("ProgressDisplay_Tip", "A description of your adventure mode progress so far", true), 200f))));
			this.Done(true);
		}

		/// <summary>
		/// Static, so every AdventureModeTab shares one file. The field initializer loads
		/// Menu_GameMenu_Adventure before the first constructor runs, so the constructor can
		/// already read from it.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Menu_GameMenu_Adventure");
	}
}
