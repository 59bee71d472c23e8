// Stand-in for the engine's MasterServerEvent, written from its callers.
namespace UnityEngine
{
	public enum MasterServerEvent
	{
		RegistrationFailedInvalidHostData = 0,
		RegistrationFailedGameName = 1,
		RegistrationFailedGameType = 2,
		RegistrationFailedNoServer = 3,
		RegistrationSucceeded = 4,
		HostListReceived = 5
	}
}
