/*
 * Builds the multiplayer game-menu tab, choosing which buttons appear from the instance's
 * blueprint spawning setting and the network role at the moment Build runs. Save and load share a
 * horizontal row that is ended explicitly, and options and the exit buttons follow it. Every
 * action is routed to the MainMenu focus, except Resume, which closes the owning window.
 */
using SeltaVel.Core;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class MultiplayerTab : MainMenuAbstractTab
	{
		public static ILocFile _locFile;

		static MultiplayerTab()
		{
			_locFile = Loc.GetFile("Menu_GameMenu_Multiplayer");
		}

		public MultiplayerTab(ConsoleWindow window, MainMenu focus) : base(window, focus)
		{
			this.Name = new Content(_locFile.Get("WindowTitle", "Multiplayer", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Core options are here", true), 200f));
		}

		public override void Build()
		{
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Resume", "Resume", true), _locFile.Get("Button_Resume_Tip", "Return to game", true), R_Icons.MenuResume.Get(), delegate(MainMenu I)
			{
				this.Window.CloseWindow();
			}));
			base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_SaveVehicle", "Save vehicle", true), _locFile.Get("Button_SaveVehicle_Tip", "Save vehicle to a blueprint file", true), R_Icons.MenuSaveVehicle.Get(), delegate(MainMenu I)
			{
				I.SaveVehicle();
			}));
			// Load vehicle is offered only when the instance's common settings allow spawning
			// blueprints as new vehicles. With NoSpawn or NoNewVehicles, the row holds only Save
			// vehicle.
			if (Planets.Instances.InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions != Planets.Instances.Headers.BlueprintSpawningOptions.NoSpawn && Planets.Instances.InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions != Planets.Instances.Headers.BlueprintSpawningOptions.NoNewVehicles)
			{
				base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_LoadVehicle", "Load vehicle", true), _locFile.Get("Button_LoadVehicle_Tip", "Load a vehicle from a blueprint file", true), R_Icons.MenuLoadVehicle.Get(), delegate(MainMenu I)
				{
					I.LoadVehicle();
				}));
			}
			// Called after the conditional so the horizontal row is ended whether or not the load
			// button was added.
			base.EndHorizontalButton();
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Options", "Options", true), _locFile.Get("Button_Options_Tip", "View options panel", true), R_Icons.MenuOptions.Get(), delegate(MainMenu I)
			{
				I.OpenOptions();
			}));
			// The host is offered ending the match and returning to the lobby, while clients and
			// disconnected sessions are offered leaving to the main menu. The two checks are
			// independent, and when none of the three role flags is set, no exit button is added.
			if (Net.IsServer)
			{
				base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_EndMatch", "[End Match] Return to lobby", true), _locFile.Get("Button_EndMatch_Tip", "End the match and return to the lobby", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(MainMenu I)
				{
					I.ReturnToMultiplayerLobby();
				}));
			}
			if (Net.IsClient || Net.IsDisconnected)
			{
				base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Disconnect", "[Disconnect] Return to main menu", true), _locFile.Get("Button_Disconnect_Tip", "Disconnect from host and return to main menu", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(MainMenu I)
				{
					I.ReturnToMainMenuAsClient();
				}));
			}
			base.Done(true);
		}
	}
}
