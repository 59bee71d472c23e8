// Stand-in for the engine's NetworkDisconnection, written from its callers.
namespace UnityEngine
{
	public enum NetworkDisconnection
	{
		Disconnected = 19,
		LostConnection = 20
	}
}
