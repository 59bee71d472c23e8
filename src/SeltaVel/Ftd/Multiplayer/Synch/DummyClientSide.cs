/*
 * Provides a client-side handler whose every method does nothing. It is handed out in place of the
 * real one when the process is not a client, so calls made in the wrong role are absorbed and
 * change no state.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class DummyClientSide : IClientSide
    {
	    public void EnsureFleetDeleted(FactionObjectId objectId)
	    {
	    }

	    public void EnsureForceDeleted(ObjectId objectId)
	    {
	    }

	    public void FleetStateSynchReceived(byte[] array, double infoTimestamp)
	    {
	    }

	    public void ForceFleetInfo(byte[] array)
	    {
	    }

	    public void ForceFleetHash(int hash)
	    {
	    }

	    public void ResourceInfoPacketReceived(byte[] data)
	    {
	    }

	    public void SupplyTransferPacketReceived(byte[] data)
	    {
	    }

	    public void DamageStatsPacketReceived(byte[] data)
	    {
	    }
    }
}
