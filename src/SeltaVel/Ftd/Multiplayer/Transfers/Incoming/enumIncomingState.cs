/*
 * Two incoming transfer states; intransit is 0, so it is the default value.
 */
namespace SeltaVel.Ftd.Multiplayer.Transfers.Incoming
{
	public enum enumIncomingState
	{
		intransit,
		received
	}
}
