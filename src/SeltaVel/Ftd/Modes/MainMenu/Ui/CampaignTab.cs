/*
 * Builds the in-game menu tab for campaign mode from the Menu_GameMenu_Campaign localisation file.
 * Build lays out buttons in paired rows closed by EndHorizontalButton: save and load campaign,
 * then save and load vehicle, then the manual and campaign-instructions pair. Options follows,
 * then an exit button chosen by network role, a designer swap offered only offline, and the
 * elapsed campaign time. Some buttons get a FadeOut getter wrapping a lambda, so their fading can
 * follow game state after Build has finished. The other delegates each call one action on the main
 * menu, and Resume only closes the window.
 */
using SeltaVel.Core;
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
	public class CampaignTab : MainMenuAbstractTab
	{
		public CampaignTab(ConsoleWindow window, global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(window, focus)
		{
			this.Name = new Content(CampaignTab._locFile.Get("WindowTitle", "Campaign", true), new ToolTip(CampaignTab._locFile.Get("WindowTitle_Tip", "Core options are here", true), 200f));
		}

		public override void Build()
		{
			this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(CampaignTab._locFile.Get("Button_Resume", "Resume", true), CampaignTab._locFile.Get("Button_Resume_Tip", "Return to campaign", true), R_Icons.MenuResume.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				// Resume calls nothing on the menu; it only closes the console window.
				base.Window.CloseWindow();
			}));
			// FadeOut is set on the object that ButtonHorizontal returns. Saving fades whenever
			// GAME_STATE.CanISaveGame() reports false.
			this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(CampaignTab._locFile.Get("Button_SaveCampaign", "Save campaign", true), CampaignTab._locFile.Get("Button_SaveCampaign_Tip", "Save your campaign progress", true), R_Icons.MenuSaveCampaign.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SaveCampaign();
			})).FadeOut = M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => !GAME_STATE.CanISaveGame());
			// Loading a campaign fades while Net.IsConnected is true, so it shows unfaded only
			// offline.
			this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(CampaignTab._locFile.Get("Button_LoadCampaign", "Load campaign", true), CampaignTab._locFile.Get("Button_LoadCampaign_Tip", "Load a campaign save", true), R_Icons.MenuLoadCampaign.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.LoadCampaign();
			})).FadeOut = M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => Net.IsConnected);
			// Closes the save/load campaign row before the vehicle row begins.
			this.EndHorizontalButton();
			this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(CampaignTab._locFile.Get("Button_SaveVehicle", "Save vehicle", true), CampaignTab._locFile.Get("Button_SaveVehicle_Tip", "Save your vehicle to a blueprint file", true), R_Icons.MenuSaveVehicle.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.SaveVehicle();
			}));
			// Loading a vehicle fades whenever the instance's BuildBarRules is anything other than
			// Off.
			this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(CampaignTab._locFile.Get("Button_LoadVehicle", "Load vehicle", true), CampaignTab._locFile.Get("Button_LoadVehicle_Tip", "Load a vehicle from a blueprint file", true), R_Icons.MenuLoadVehicle.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.LoadVehicleCampaign();
			})).FadeOut = M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => InstanceSpecification.i.Header.CommonSettings.BuildBarRules != global::SeltaVel.Ftd.Planets.Instances.Headers.BuildBarRules.Off);
			this.EndHorizontalButton();
			this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(CampaignTab._locFile.Get("Button_OpenManual", "Open manual", true), CampaignTab._locFile.Get("Button_OpenManual_Tip", "Open the manual to read about the game's core systems", true), R_Icons.MenuOpenManual.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenManual();
			}));
			this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(CampaignTab._locFile.Get("Button_JumpToPage", "Campaign instructions", true), CampaignTab._locFile.Get("Button_JumpToPage_Tip", "Jump straight to the page relevant to the campaign", true), R_Icons.MenuOpenManual.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenManualToCampaign();
			}));
			this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(CampaignTab._locFile.Get("Button_Options", "Options", true), CampaignTab._locFile.Get("Button_Options_Tip", "Open options panel", true), R_Icons.MenuOptions.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				I.OpenOptions();
			}));
			// At most one of these branches adds the exit button, and none does if no network
			// state matches. Its label is a getter built by passing the localised text to the
			// menu's UnsavedCampaign.
			if (Net.IsDisconnected)
			{
				this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => I.UnsavedCampaign(CampaignTab._locFile.Get("Button_MainMenu", "Main menu", true))), CampaignTab._locFile.Get("Button_MainMenu_Tip", "Return to main menu", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
				{
					I.ReturnToMainMenu(true);
				}));
			}
			else if (Net.IsClient)
			{
				this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => I.UnsavedCampaign(CampaignTab._locFile.Get("Button_LeaveSession", "Leave multiplayer session", true))), CampaignTab._locFile.Get("Button_LeaveSession_Tip", "Return to main menu, leaving this multiplayer session", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
				{
					I.ReturnToMainMenuAsClient();
				}));
			}
			else if (Net.IsServer)
			{
				this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => I.UnsavedCampaign(CampaignTab._locFile.Get("Button_ReturnToLobby", "Return to lobby", true))), CampaignTab._locFile.Get("Button_ReturnToLobby_Tip", "Return to the lobby with your clients", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
				{
					I.ReturnToMultiplayerLobby();
				}));
			}
			// This check is separate from the exit-button chain, so the designer swap is added
			// after the exit button and only when disconnected. A client or server never sees it.
			if (Net.IsDisconnected)
			{
				this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>((global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => I.UnsavedCampaign(CampaignTab._locFile.Get("Button_SwapToDesigner", "Swap to designer", true))), CampaignTab._locFile.Get("Button_SwapToDesigner_Tip", "Open the vehicle designer, unsaved changes will be lost", true), R_Icons.MenuStartDesigner.Get(), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
				{
					I.SwapToDesigner();
				}));
			}
			// Format runs while Build executes, so the string holds the GameTime of that moment.
			// Unlike the adventure progress line it is not a lambda, so it stays fixed until the
			// tab is built again.
			this.Button<StringDisplay>(new StringDisplay(M.m(CampaignTab._locFile.Format("Button_CampaignTime", "Campaign time: {0}", new object[]
			{
				Conversions.FloatToTimeString(InstanceSpecification.i.Progression.GameTime)
			})), M.m(new ToolTip(CampaignTab._locFile.Get("Button_CampaignTime_Tip", "The elapsed time in this campaign", true), 200f))));
			this.Done(true);
		}

		/// <summary>
		/// Static, so every CampaignTab shares one localisation file, loaded before the first
		/// constructor runs.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Menu_GameMenu_Campaign");
	}
}
