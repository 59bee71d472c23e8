/*
 * Routes each client-side synch event from the server to the handler object that owns that kind of
 * data. Each handler is created once along with this object and kept, so duplicate tracking in the
 * deletion handlers lasts as long as the ClientSide does. The methods only forward their
 * arguments.
 */
using SeltaVel.Ftd.Multiplayer.Synch.Client;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class ClientSide : IClientSide
    {
	    private ForceDeletion_Client _forceDelete = new ForceDeletion_Client();
	    private FleetDeletion_Client _fleetDelete = new FleetDeletion_Client();
	    private FleetStateSynch_Client _fleetStateSynch = new FleetStateSynch_Client();
	    private ForceFleetHash_Client _forceFleetHash = new ForceFleetHash_Client();
	    private ResourceSynch_Client _resourceSynch = new ResourceSynch_Client();
	    private SupplySynch_Client _supplySynch = new SupplySynch_Client();
	    private DamageStats_Client _damageStats = new DamageStats_Client();

	    public void EnsureFleetDeleted(Core.Id.FactionObjectId objectId)
	    {
		    _fleetDelete.EnsureFleetDeleted(objectId);
	    }

	    public void EnsureForceDeleted(Core.Id.ObjectId objectId)
	    {
		    _forceDelete.EnsureForceDeleted(objectId);
	    }

	    /// <summary>
	    /// The timestamp is passed to the fleet-state handler unchanged.
	    /// </summary>
	    public void FleetStateSynchReceived(byte[] array, double infoTimestamp)
	    {
		    _fleetStateSynch.ReceiveSynch(array, infoTimestamp);
	    }

	    /// <summary>
	    /// A mismatch with the local force/fleet hash is handled inside the hash handler, which may
	    /// reply to the server.
	    /// </summary>
	    public void ForceFleetHash(int hash)
	    {
		    _forceFleetHash.HashReceived(hash);
	    }

	    public void ResourceInfoPacketReceived(byte[] data)
	    {
		    _resourceSynch.PacketReceived(data);
	    }

	    public void SupplyTransferPacketReceived(byte[] data)
	    {
			_supplySynch.PacketReceived(data);
	    }

	    public void DamageStatsPacketReceived(byte[] data)
	    {
		    _damageStats.PacketReceived(data);
	    }
    }
}
