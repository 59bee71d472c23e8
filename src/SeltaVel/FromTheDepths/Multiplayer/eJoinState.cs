/*
 * Joining stages. recieved is zero, so an unassigned field reads recieved, not connecting or
 * connected.
 */
namespace SeltaVel.FromTheDepths.Multiplayer
{
	public enum eJoinState
	{
		recieved,
		requesting,
		connecting,
		connected
	}
}
