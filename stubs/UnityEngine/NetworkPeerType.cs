// Stand-in for the engine's NetworkPeerType, written from its callers.
namespace UnityEngine
{
	public enum NetworkPeerType
	{
		Disconnected = 0,
		Server = 1,
		Client = 2,
		Connecting = 3
	}
}
