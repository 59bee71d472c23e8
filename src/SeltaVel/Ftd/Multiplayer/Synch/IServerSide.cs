/*
 * Server synchronisation hooks for deleted forces and fleets, a per-update tick, player hash data
 * and supply transactions.
 */
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
	public interface IServerSide
	{
		void ForceDeleted(Force force);
		void FleetDeleted(Fleet fleet);
		void RunOncePerUpdate();
		void PlayerSentFullHashData(int id, byte[] fullinfo, NetworkPlayer infoSender);
		void TransactionsMade(SupplyGroupManager supplyGroups);
	}
}
