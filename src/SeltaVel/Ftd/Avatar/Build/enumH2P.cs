/*
 * Three lower-case states, idle, place and remove; idle is value 0 and the default.
 */
namespace SeltaVel.Ftd.Avatar.Build
{
	public enum enumH2P
	{
		idle,
		place,
		remove
	}
}
