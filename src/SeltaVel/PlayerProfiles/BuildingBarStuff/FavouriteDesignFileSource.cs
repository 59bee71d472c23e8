/*
 * User aliases Player, both 0; BuiltIn is 1.
 */
namespace SeltaVel.PlayerProfiles.BuildingBarStuff
{
	public enum FavouriteDesignFileSource
	{
		Player,
		BuiltIn,
		User = Player
	}
}
