/// <summary>
/// Four multiplayer info tabs, from Players at 0 through Coms at 3.
/// </summary>
public enum MultiplayerInfoTabs
{
	Players,
	Designs,
	Vehicles,
	Coms
}
