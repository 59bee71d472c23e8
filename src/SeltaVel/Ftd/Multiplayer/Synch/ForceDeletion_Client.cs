/*
 * Carries out force deletions ordered by the server. A repeat request is logged but still
 * processed. A force that is still in play has DestroyCompletely called on its C before
 * ForceManager deletes it.
 */
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class ForceDeletion_Client
    {
		private HashSet<int> _forcesDestroyed = new HashSet<int>();

		public void EnsureForceDeleted(ObjectId objectId)
	    {
		    // The id is recorded first, so even a repeat or an unknown id is remembered.
		    if (!_forcesDestroyed.Add(objectId.Id))
		    {
				AdvLogger.LogError($"Server has requested we delete force {objectId} more than once", LogOptions.Destruction);
			}

		    var force = ForceManager.Instance.GetForceByID(objectId);

			if (force == null)
		    {
				AdvLogger.LogEvent($"Server requested we delete force {objectId} but there is no force to delete", LogOptions.Destruction);
			}
		    else
		    {
			    // Only a force that is in play, with a C that is non-null and not destroyed, gets
			    // DestroyCompletely; every other force goes straight to DeleteForce.
			    if (force.IsInPlay && force.C != null && !force.C.Destroyed)
			    {
					AdvLogger.LogEvent($"Asked to delete force {objectId} but it was in play with state {force.C.State}- DestroyCompletely called.", LogOptions.Destruction);
				    force.C.DestroyCompletely(DestroyReason.Wiped, false);
			    }

				AdvLogger.LogEvent($"Server requested we delete force {objectId}- doing so now.", LogOptions.Destruction);
				ForceManager.Instance.DeleteForce(force);
			}
	    }
	}
}
