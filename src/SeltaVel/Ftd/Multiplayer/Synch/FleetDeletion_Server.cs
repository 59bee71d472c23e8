/*
 * Queues one delete-fleet RPC per fleet id, so each fleet deletion is broadcast only once per
 * instance of this class.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using Action = System.Action;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class FleetDeletion_Server
    {
		private HashSet<int> _alreadyDeleted = new HashSet<int>();

		public void EnsureDeleteFleet(Fleet fleet)
	    {
		    // Add returns false for an id that was queued before, so a second call only logs an
		    // error; the set is never cleared.
		    if (_alreadyDeleted.Add(fleet.Id.ObjectId.Id))
		    {
				// The RPC is queued through Coms, and the lambda captures the fleet object itself.
				Coms.AddRpc(new RpcRequest(new Action<UnityEngine.NetworkView>(n => ServerOutgoingRpcs.DeleteFleet(n, fleet))));
			}
		    else
		    {
				AdvLogger.LogError($"Server requesting deletion of fleet {fleet.Id} twice", LogOptions.Multiplayer);
			}
	    }
    }
}
