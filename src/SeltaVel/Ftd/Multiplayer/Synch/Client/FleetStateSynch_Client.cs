/*
 * Unpacks a fleet synch packet of 20-byte records, each holding five Int32 values for fleet id, x,
 * y, z and yaw in degrees. It hands each known fleet its new position and heading along with the
 * packet timestamp.
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Synch.Client
{
	public class FleetStateSynch_Client
	{
		public void ReceiveSynch(byte[] array, double timeStamp)
		{
			int offset = 0;
			// A bad length drops the whole packet; 40 bytes gives two records, and an empty array
			// gives none.
			if (array.Length % 20 != 0)
			{
				AdvLogger.LogError(string.Format("Received fleet synch data was not a multiple of 20 bytes long. Was {0}", array.Length), (LogOptions)26);
				return;
			}
			while (offset < array.Length)
			{
				int fleetId = BitConverter.ToInt32(array, offset);
				offset += 4;
				int x = BitConverter.ToInt32(array, offset);
				offset += 4;
				int y = BitConverter.ToInt32(array, offset);
				offset += 4;
				int z = BitConverter.ToInt32(array, offset);
				offset += 4;
				int yaw = BitConverter.ToInt32(array, offset);
				offset += 4;
				Fleet fleetByID = FleetManager.Instance.GetFleetByID(new ObjectId(fleetId));
				// Ids with no local fleet are skipped.
				if (fleetByID != null)
				{
					fleetByID.movement.Get_I_fleetCurrentPosition().StateSynched(new Vector3d((double)x, (double)y, (double)z), Quaternion.Euler(0f, (float)yaw, 0f), timeStamp);
				}
			}
		}
	}
}
