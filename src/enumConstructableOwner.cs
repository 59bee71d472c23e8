/// <summary>
/// Three owner kinds: player at 0 as the default, then aispawn and multiplayerplayer.
/// </summary>
public enum enumConstructableOwner
{
	player,
	aispawn,
	multiplayerplayer
}
