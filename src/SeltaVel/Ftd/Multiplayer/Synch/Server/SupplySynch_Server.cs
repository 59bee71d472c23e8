/*
 * Encodes supply groups after transactions and sends them to clients, which rebuild their groups
 * from the packet. For each group, it writes the active count, then (when that count is nonzero)
 * the group centre and one 12-byte record per active force, then the inactive count and each
 * inactive force id. There is no change detection: every call sends every qualifying group.
 */
using System;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;

namespace SeltaVel.Ftd.Multiplayer.Synch.Server
{
    public class SupplySynch_Server : ClassWithByteArray
    {
        public SupplySynch_Server() : base(1000000)
	    {
	        
	    }

		public void SynchThis(SupplyGroupManager supplyGroups)
	    {
			byte[] dataToSend;

		    ResetArray();

		    for (int i = 0; i < supplyGroups.GroupCount; i++)
		    {
			    var group = supplyGroups.Groups[i];

			    // Groups with fewer than two forces, or whose faction controller is not None, are
			    // left out entirely.
			    if (group.SupplyForces.Count < 2)
			    {
				    continue;
			    }

			    if (group.Team.FactionInst().eController != FactionController.None)
			    {
				    continue;
			    }

			    // The client reads exactly this many active records, so this count must equal the
			    // number of forces below for which WorthTransfering is true.
			    var numberOfActiveForces = group.WorthTransfering();
			    var numberOfInactiveForces = group.SupplyForces.Count - numberOfActiveForces;
			    WriteIn(System.BitConverter.GetBytes(numberOfActiveForces));

				if (numberOfActiveForces > 0)
				{
					// Centre coordinates are cast to int, which drops their fractional parts.
					WriteIn(System.BitConverter.GetBytes((int)group.GameworldCom.x));
					WriteIn(System.BitConverter.GetBytes((int)group.GameworldCom.y));
					WriteIn(System.BitConverter.GetBytes((int)group.GameworldCom.z));

					foreach (var force in group.SupplyForces)
					{
						if (force.WorthTransfering())
						{
							WriteIn(System.BitConverter.GetBytes(force.Force.Id.Id));
							// Material and energy changes are rounded to int by
							// Rounding.FloatToInt.
							WriteIn(System.BitConverter.GetBytes(Rounding.FloatToInt(force.MaterialChange)));
							WriteIn(System.BitConverter.GetBytes(Rounding.FloatToInt(force.EnergyChange)));
						}
					}
				}

				// For example, a group of 3 forces with 2 active takes 4 + 12 + 24 + 4 + 4 = 48
				// bytes.
				WriteIn(System.BitConverter.GetBytes(numberOfInactiveForces));

				foreach (var force in group.SupplyForces)
				{
					if (force.WorthTransfering() == false)
					{
						WriteIn(System.BitConverter.GetBytes(force.Force.Id.Id));
					}
				}
		    }

			if (GetData(out dataToSend))
			{
				Coms.AddRpc(new RpcRequest(new Action<UnityEngine.NetworkView>(n => ServerOutgoingRpcs.SendSupplyGroupData(n, dataToSend))));
			}
		}
	}
}
