// Replacement for the framework's NetworkType (how this game takes part in a network game), written from its callers.
namespace SeltaVel.Core
{
	public enum NetworkType
	{
		SinglePlayer,
		Client,
		Server,
		ListenServer,
		Dedicated,
		Networked,
		host = Server,
		clientConnectedToServer = Client
	}
}
