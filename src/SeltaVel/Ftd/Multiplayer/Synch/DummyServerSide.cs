/*
 * Provides a server-side handler whose every method does nothing; it is returned when the process
 * is not the server, so stray server calls have no effect.
 */
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class DummyServerSide : IServerSide
    {
	    public void ForceDeleted(Force force)
	    {
	    }

	    public void FleetDeleted(Fleet fleet)
	    {
	    }

	    public void RunOncePerUpdate()
	    {
	    }

	    public void PlayerSentFullHashData(int id, byte[] fullInfo, NetworkPlayer infoSender)
	    {
	    }

	    public void TransactionsMade(SupplyGroupManager supplyGroups)
	    {
	    }
    }
}
