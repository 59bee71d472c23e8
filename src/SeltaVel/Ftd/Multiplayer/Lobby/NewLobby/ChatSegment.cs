/*
 * Screen segment that, on each UI pass, passes input to the shared chat GUI and then draws its
 * chat window.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
	public class ChatSegment : ScreenSegmentAbstract
	{
		public ChatSegment(ConsoleUiScreen ourScreen) : base(ourScreen)
		{
		}

		protected override void UiEntry(ScreenSegmentDisplayOptions options)
		{
			ChatGUI.Instance.HandleInput();
			ChatGUI.Instance.ChatWindow(true);
		}
	}
}
