/*
 * Lobby chat tab whose build step adds a single chat segment that handles input and draws the chat
 * window.
 */
using SeltaVel.Ui.Consoles;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
	public class ChatTab : SuperScreen<ChatGUI>
	{
		public ChatTab(ConsoleWindow window, ChatGUI focus) : base(window, focus)
		{
		}

		public override void Build()
		{
			base.AddSegment<ChatSegment>(new ChatSegment(this), InsertPosition.FirstSoft);
		}
	}
}
