/*
 * Client-side synchronisation entry points: deletions by id, a forced fleet hash, and raw byte
 * payloads, with only fleet state carrying a timestamp.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
	public interface IClientSide
	{
		void EnsureFleetDeleted(FactionObjectId objectId);
		void EnsureForceDeleted(ObjectId objectId);
		void FleetStateSynchReceived(byte[] array, double infoTimestamp);
		void ForceFleetHash(int hash);
		void ResourceInfoPacketReceived(byte[] data);
		void SupplyTransferPacketReceived(byte[] data);
		void DamageStatsPacketReceived(byte[] data);
	}
}
