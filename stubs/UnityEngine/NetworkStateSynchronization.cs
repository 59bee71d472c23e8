// Stand-in for the engine's NetworkStateSynchronization, written from its callers.
namespace UnityEngine
{
	public enum NetworkStateSynchronization
	{
		Off = 0,
		ReliableDeltaCompressed = 1,
		Unreliable = 2
	}
}
