// Replacement for the framework's ResourceZones, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;

namespace SeltaVel.StrategicAi.AIWorld
{
	/// <summary>
	/// The world's resource zones, found by id. Before a refresh all are marked missing; those the
	/// refresh does not mark updated again are removed.
	/// </summary>
	public class ResourceZones
	{
		public List<ResourceZone> Zones { get; set; } = new List<ResourceZone>();

		public void Add(ResourceZone zone)
		{
			Zones.Add(zone);
		}

		public bool GetResourceZone(ObjectId id, out ResourceZone zone)
		{
			zone = Zones.Find(z => z.Id == id);
			return zone != null;
		}

		public void MarkAllAsMissing()
		{
			foreach (ResourceZone zone in Zones)
			{
				zone.Updated = false;
			}
		}

		public void RemoveAllMarkedAsMissing()
		{
			Zones.RemoveAll(z => !z.Updated);
		}
	}
}
