/*
 * Hands out the server-side or client-side synch handler that matches the current network role.
 * Each getter returns the real handler only in its own role. Otherwise it logs an error and
 * returns a dummy that does nothing, so callers always get a usable, non-null object.
 */
namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class MultiplayerSynchMaintainer
    {
        private IServerSide _serverSide = new ServerSide();
        private IServerSide _dummyServerSide = new DummyServerSide();

        private IClientSide _clientSide = new ClientSide();
        private IClientSide _dummyClientSide = new DummyClientSide();

	    public IServerSide ServerSide
	    {
		    get
		    {
			    // This getter checks the server role first, while ClientSide checks the client
			    // role first.
			    if (Core.Net.IsServer)
			    {
				    return _serverSide;
			    }

			    if (Core.Net.IsClient)
			    {
				    Core.Logger.AdvLogger.LogError("Client trying to access the server side synch object", Core.Logger.LogOptions.Multiplayer);

				    return _dummyServerSide;
			    }

			    // Reached when the process is neither server nor client.
			    Core.Logger.AdvLogger.LogError("Disconnected player trying to access the server side synch object", Core.Logger.LogOptions.Multiplayer);

			    return _dummyServerSide;
		    }
	    }

	    public IClientSide ClientSide
	    {
		    get
		    {
			    if (Core.Net.IsClient)
			    {
				    return _clientSide;
			    }

			    if (Core.Net.IsServer)
			    {
				    Core.Logger.AdvLogger.LogError("Server trying to access the client side synch object", Core.Logger.LogOptions.Multiplayer);

				    return _dummyClientSide;
			    }

			    Core.Logger.AdvLogger.LogError("Disconnected player trying to access the client side synch object", Core.Logger.LogOptions.Multiplayer);

			    return _dummyClientSide;
		    }
	    }
    }
}
