// Replacement for the framework's TeamInventory, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Teams
{
	/// <summary>
	/// The designs a team can build, found by design id or by the corporation they belong to.
	/// </summary>
	public class TeamInventory
	{
		public List<BuildableItemSpec> Items { get; set; } = new List<BuildableItemSpec>();

		public void Add(BuildableItemSpec item)
		{
			Items.Add(item);
		}

		public void Remove(BuildableItemSpec item)
		{
			Items.Remove(item);
		}

		public bool GetItem(ObjectId designId, out BuildableItemSpec item)
		{
			item = Items.Find(i => i.DesignId != null && i.DesignId.ObjectId == designId);
			return item != null;
		}

		public List<BuildableItemSpec> GetCorporationList(ObjectId corporationId)
		{
			return Items.FindAll(i => i.CorporationId == corporationId);
		}
	}
}
