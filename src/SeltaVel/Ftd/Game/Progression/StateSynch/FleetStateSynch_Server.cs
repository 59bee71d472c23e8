/*
 * Packs the position and yaw of each fleet whose hashed state calls for sending into a byte
 * buffer. If anything was written, it queues one RPC that sends the buffer to clients. Each entry
 * is five 4-byte ints in this order: id, x, y, z, yaw.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Synch;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Progression.StateSynch
{
	public class FleetStateSynch_Server : ClassWithByteArray
	{
		public FleetStateSynch_Server() : base(1000000)
		{
		}

		public void WriteFleetStates(List<Fleet> fleets)
		{
			// Resetting at the start of every call keeps each message to this call's entries only.
			this.ResetArray();
			foreach (Fleet fleet in fleets)
			{
				int id = fleet.Id.ObjectId.Id;
				Vector3d universalPosition = fleet.UniversalPosition;
				// Coordinates and yaw are truncated to whole numbers, so a change smaller than one
				// unit or one degree produces the same hash values as before.
				int x = (int)universalPosition.x;
				int y = (int)universalPosition.y;
				int z = (int)universalPosition.z;
				int yaw = (int)fleet.CurrentRotation.eulerAngles.y;
				int hash = base.GetHash(x, y, z, yaw);
				if (base.NeedsToSend(id, hash))
				{
					base.WriteIn(BitConverter.GetBytes(id));
					base.WriteIn(BitConverter.GetBytes(x));
					base.WriteIn(BitConverter.GetBytes(y));
					base.WriteIn(BitConverter.GetBytes(z));
					base.WriteIn(BitConverter.GetBytes(yaw));
				}
			}
			byte[] data;
			if (base.GetData(out data))
			{
				Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
				{
					ServerOutgoingRpcs.SynchFleetState(n, data);
				}));
			}
		}
	}
}
