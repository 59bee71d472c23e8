/*
 * Seven instance types; None is 4, so the default is Campaign.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum InstanceType
	{
		Campaign,
		Mission,
		Multiplayer,
		Designer,
		None,
		Adventure,
		CustomBattle
	}
}
