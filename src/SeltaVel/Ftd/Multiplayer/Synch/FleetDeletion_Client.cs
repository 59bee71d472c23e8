/*
 * Carries out fleet deletions ordered by the server and keeps a set of every fleet id that has
 * been requested.
 */
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class FleetDeletion_Client
    {
		private HashSet<int> _fleetsDestroyed = new HashSet<int>();

		/// <summary>
		/// Applies fleet deletions ordered by the server. Repeats and unknown fleets are logged.
		/// </summary>
		public void EnsureFleetDeleted(FactionObjectId objectId)
	    {
		    // The fleet is looked up before its id is recorded.
		    var fleet = FleetManager.Instance.GetFleetByID(objectId);

		    // A repeat request is logged as an error, but the removal below still runs.
		    if (!_fleetsDestroyed.Add(objectId.ObjectId.Id))
		    {
				AdvLogger.LogError($"Server has requested we delete fleet {objectId} more than once", LogOptions.Destruction);
			}


			// When no fleet is found, nothing is removed, but the id stays recorded in the set.
			if (fleet == null)
		    {
				AdvLogger.LogEvent($"Server requested we delete fleet {objectId} but there is no no fleet to delete", LogOptions.Destruction);
			}
			else
			{
				FleetManager.Instance.RemoveFleet(fleet);
			}
	    }
    }
}
