/*
 * Builds supply groups from faction ids and members, redistributes resources for them, resets, and
 * exposes a SupplyGroupManager.
 */
using System.Collections.Generic;
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	public interface ISupplyGroupProcessingModule
	{
		void CreateSupplyGroups(IEnumerable<ObjectId> factionIds, IEnumerable<IMemberOfSupplyGroup> members);
		void Reset();
		void RedistributeResourceForSupplyGroups();
		SupplyGroupManager SupplyGroups { get; }
	}
}
