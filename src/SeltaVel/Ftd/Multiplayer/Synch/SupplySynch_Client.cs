/*
 * Rebuilds the local supply groups from a server packet, decoding the layout written by
 * SupplySynch_Server. Existing groups are cleared first, so each packet replaces the whole set.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class SupplySynch_Client
    {
		public void PacketReceived(byte[] data)
		{
			var supplyGroup = SupplyGroupProcessingFtdSingleton.Instance.SupplyGroups;
			supplyGroup.ClearAllGroups();
			// Marks a redistribution as having just happened.
			supplyGroup.TimeOfLastRedistribution.Now();

			int i = 0;
			while (i < data.Length)
			{
				var numberOfActiveForces = System.BitConverter.ToInt32(data, i);
				i += 4;

				// A new group is added for each encoded group, even if none of its forces are
				// found locally.
				var newGroup = supplyGroup.AddANewGroup(new SupplyGroup());

				if (numberOfActiveForces > 0)
				{
					var x = System.BitConverter.ToInt32(data, i);
					i += 4;
					var y = System.BitConverter.ToInt32(data, i);
					i += 4;
					var z = System.BitConverter.ToInt32(data, i);
					i += 4;
					// Coordinates arrive as ints, so the rebuilt centre has whole-number
					// components.
					newGroup.GameworldCom = new Vector3(x, y, z);

					for (int j = 0; j < numberOfActiveForces; j++)
					{
						var forceID = System.BitConverter.ToInt32(data, i);
						i += 4;

						var matTransfer = System.BitConverter.ToInt32(data, i);
						i += 4;

						var eneTransfer = System.BitConverter.ToInt32(data, i);
						i += 4;

						// A force unknown locally is skipped, but its 12 bytes have already been
						// read, so decoding stays aligned.
						var force = ForceManager.Instance.GetForceByID(new ObjectId((int)forceID));

						if (force != null)
						{
							// The group's Team ends up taken from the last force found in the
							// group.
							newGroup.Team = force.FactionId;
							newGroup.SupplyForces.Add(new SupplyForce(force) { MaterialChange = matTransfer, EnergyChange = eneTransfer });
						}
					}
				}

				
				var numberOfInactiveForces = System.BitConverter.ToInt32(data, i);
				i += 4;

				for (int j = 0; j < numberOfInactiveForces; j++)
				{
					var forceID = System.BitConverter.ToInt32(data, i);
					i += 4;

					var force = ForceManager.Instance.GetForceByID(new ObjectId((int)forceID));

					if (force != null)
					{
						newGroup.Team = force.FactionId;
						// Inactive forces are added without setting MaterialChange or
						// EnergyChange.
						newGroup.SupplyForces.Add(new SupplyForce(force));
					}
				}

			}
		}
	}
}
