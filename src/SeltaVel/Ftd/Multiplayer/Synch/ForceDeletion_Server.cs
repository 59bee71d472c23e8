/*
 * Queues one delete-force RPC per force id on the server; a repeat for the same id is only logged,
 * and the set of ids is never cleared.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;


namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class ForceDeletion_Server
    {
		private HashSet<int> _alreadyDeleted = new HashSet<int>();

	    public void EnsureDeleteForce(Force force)
	    {
		    // Add returns false when the id was queued before.
		    if (_alreadyDeleted.Add(force.Id.Id))
		    {
			    Coms.AddRpc(new RpcRequest(new Action<UnityEngine.NetworkView>(n => ServerOutgoingRpcs.DeleteForce(n, force))));
		    }
		    else
		    {
			    AdvLogger.LogError($"Server requesting deletion of force {force.Id} twice", LogOptions.Multiplayer);
		    }
	    }
    }
}
