/*
 * Applies resource packets from the server. Each 12-byte record holds an id, a material amount and
 * an energy amount, matching what ResourceSynch_Server writes.
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class ResourceSynch_Client
    {
		public void PacketReceived(byte[] data)
	    {
		    int index = 0;

		    // A length that is not a multiple of 12 drops the whole packet.
		    if (data.Length % 12 != 0)
		    {
				AdvLogger.LogError("The data length should be a multiple of 12 bytes, returning", LogOptions.Multiplayer);

				return;
			}

			while (index < data.Length)
		    {
			    var id = BitConverter.ToInt32(data, index);
			    index += 4;

				var mat = BitConverter.ToInt32(data, index);
			    index += 4;

				var ene = BitConverter.ToInt32(data, index);
			    index += 4;


				var objId = new ObjectId(id);
			    // The id is tried as a faction first; only when no faction matches is it looked up
			    // as a force, and an id that matches neither is ignored.
			    var instanceFaction = InstanceSpecification.i.Factions.GetFaction(objId);
			    if (instanceFaction != null)
			    {
				    // For a faction, only material is set; the energy field is read but not used.
				    instanceFaction.ResourceStore.Material.SetQuantity(mat);

			    }
				else
			    {
				    var force = ForceManager.Instance.GetForceByID(objId);
					if (force != null)
				    {
					    force.Material.SetQuantity(mat);
					    force.Energy.SetQuantity(ene);
				    }
				}
				
		    }
	    }
    }
}
