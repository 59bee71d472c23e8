/*
 * Returns to the multiplayer lobby by reusing the main-menu sequence's prior and awake stages.
 * StartFromChange builds the main menu with LoadingNoPause activation and, while still a client or
 * server, reopens the last lobby without a reset. If neither is true, only the main menu is shown.
 */
using SeltaVel.Core;
using SeltaVel.Ftd.Modes.MainMenu.Ui;
using SeltaVel.Ftd.Multiplayer.Lobby;
using SeltaVel.Ui.Displayer;
using NewLobby = SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;

namespace SeltaVel.Ftd.Modes.Changing
{
	public class MultiplayerReturnToLobbyChangeSequence : MainMenuChangeSequence
	{
		public override void PriorToChange()
		{
			base.PriorToChange();
		}

		public override void StartFromChange()
		{
			MainMenu.Ui.MainMenu mainMenu = new MainMenu.Ui.MainMenu();
			MainMenuUi mainMenuUi = new MainMenuUi(mainMenu);

			mainMenuUi.ActivateGui(GuiActivateType.LoadingNoPause);

			if (Net.IsClient || Net.IsServer)
			{
				NewLobby.TheLobby.LastLobby.ActivateWithoutReset();
				return;
			}
		}
	}
}
