/*
 * Hosting stages. idle is zero, so a field of this enum that is never assigned reads idle.
 */
namespace SeltaVel.FromTheDepths.Multiplayer
{
	public enum eHostState
	{
		idle,
		registering,
		registered,
		failed
	}
}
