/*
 * Sends the material and energy of uncontrolled instance factions and of every force to clients,
 * once per Run. Each entry is a 12-byte record of id, material and energy, with amounts truncated
 * to int. NeedsToSend leaves out entries whose values match the last ones sent, and nothing is
 * sent when no entry has changed.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;

namespace SeltaVel.Ftd.Multiplayer.Synch.Server
{
    public class ResourceSynch_Server : ClassWithByteArray
    {
	    public ResourceSynch_Server() : base(10000)
	    {
	    }

		public void Run()
		{
			byte[] data;

			ResetArray();

			foreach (InstanceFaction instanceFaction in InstanceSpecification.i.Factions.Factions)
			{
				// Only factions whose controller is None are included; for these, energy is hashed
				// and written as 0.
				if (instanceFaction.eController == FactionController.None)
				{
					int mat = (int)instanceFaction.ResourceStore.Material.Quantity;
					int ene = 0;
					int id = instanceFaction.Id.Id;

					// Factions and forces share one NeedsToSend table keyed by the raw id.
					if (NeedsToSend(id, GetHash(mat, ene)))
					{
						WriteIn(BitConverter.GetBytes(id));
						WriteIn(BitConverter.GetBytes(mat));
						WriteIn(BitConverter.GetBytes(0));
					}
				}
			}

			for (int i = 0; i < ForceManager.Instance.forces.Count; i++)
			{
				var force = ForceManager.Instance.forces[i];

				int mat = (int)force.Material.Quantity;
				int ene = (int)force.Energy.Quantity;
			    int id = force.Id.Id;

				if (NeedsToSend(id, GetHash(mat, ene)))
				{
					WriteIn(BitConverter.GetBytes(id));
					WriteIn(BitConverter.GetBytes(mat));
					WriteIn(BitConverter.GetBytes(ene));
				}
			}

			if (GetData(out data))
			{
				Coms.AddRpc(new RpcRequest(new Action<UnityEngine.NetworkView>(n => ServerOutgoingRpcs.SendResourceInfoPacket(n, data))));
			}
		}
	    
    }
}
