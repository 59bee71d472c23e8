/*
 * Lobby tab listing connected players, built as a single lobby-list segment over the lobby focus.
 * Its title is rebuilt whenever it is read, appending the current player count and the game's
 * player limit. While the tab is active, its late update drives the tab help.
 */
using SeltaVel.Core.Help;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Ftd.Multiplayer;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
	public class PlayerLobby : SuperScreen<TheLobby>
	{
		public PlayerLobby(ConsoleWindow window, TheLobby focus) : base(window, focus)
		{
		}

		public override Content Name
		{
			get
			{
				string text = PlayerLobby._locFile.Get("Info_Players", "Players", true);
				// For example, 3 players with a limit of 8 gives "Players [3/8]".
				text += string.Format(" [{0}/{1}]", MultiplayerManager.Instance.Players.PlayerCount, MultiplayerManager.Instance.GameDetails.PlayerLimit);
				return new Content(text, new ToolTip(PlayerLobby._locFile.Get("Section_Players_Tip", "See who is connected and configure the server", true), 200f));
			}
		}

		public override void Build()
		{
			base.AddSegment<ScreenSegmentLobbyList>(new ScreenSegmentLobbyList(this, this._focus, false), InsertPosition.FirstSoft);
		}

		public override void LateUpdateWhenActive()
		{
			TabHelp.NormalUpdate();
		}

		public static ILocFile _locFile = Loc.GetFile("Multiplayer_MiscLobby");
	}
}
