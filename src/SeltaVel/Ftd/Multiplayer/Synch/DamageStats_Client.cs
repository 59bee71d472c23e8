/*
 * Decodes damage-stat packets from the server and writes the values into the local HUD damage
 * stores. Each 28-byte record holds seven ints: an id and six damage counters, in the order
 * DamageStats_Server writes them.
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class DamageStats_Client
    {
		public void PacketReceived(byte[] array)
		{
			int index = 0;

			// A length that is not a multiple of 28 rejects the whole packet, so a partial record
			// is never read.
			if (array.Length % 28 != 0)
			{
				AdvLogger.LogError($"Received fleet synch data was not a multiple of 20 bytes long. Was {array.Length}", LogOptions.Multiplayer);
				return;
			}

			while (index < array.Length)
			{
				var trayId = BitConverter.ToInt32(array, index);
				index += 4;

				var crash = BitConverter.ToInt32(array, index);
				index += 4;
				var emp = BitConverter.ToInt32(array, index);
				index += 4;
				var explosive = BitConverter.ToInt32(array, index);
				index += 4;
				var kinetic = BitConverter.ToInt32(array, index);
				index += 4;
				var particle = BitConverter.ToInt32(array, index);
				index += 4;
				var laser = BitConverter.ToInt32(array, index);
				index += 4;

				

				HudDamageInfoStore store;
				// A record whose id has no local store is read and then skipped, which keeps the
				// next record aligned.
				if (HudDamageDisplayer.Instance.Store.GetStore(new ObjectId(trayId), out store))
				{
					store.SetAll(crash, emp, explosive, kinetic, particle, laser);
				}
			}
		}
	}
}
