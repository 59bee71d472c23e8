namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
	/// <summary>
	/// Ids of the lobby's windows (the name is spelt as its users spell it).
	/// </summary>
	public enum Winodws
	{
		LobbyWindow,
		LobbyChat,
		LobbyHostOptions
	}
}
