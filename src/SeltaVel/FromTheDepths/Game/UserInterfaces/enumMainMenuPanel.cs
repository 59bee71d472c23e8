/*
 * Main menu panels. mainmenu is zero, so it is the default for an unassigned field.
 */
namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public enum enumMainMenuPanel
	{
		mainmenu,
		singleplayer,
		multiplayer,
		options,
		newcampaign,
		fullscreen
	}
}
