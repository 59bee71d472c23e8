// Replacement for the framework's ResourceDumps, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;

namespace SeltaVel.StrategicAi.AIWorld
{
	/// <summary>
	/// The world's resource dumps, found by id. Before a refresh all are marked missing; those the
	/// refresh does not mark updated again are removed.
	/// </summary>
	public class ResourceDumps
	{
		public List<ResourceDump> Dumps { get; set; } = new List<ResourceDump>();

		/// <summary>Adds the dump and hands it back.</summary>
		public ResourceDump Add(ResourceDump dump)
		{
			Dumps.Add(dump);
			return dump;
		}

		public bool GetResourceZone(ObjectId id, out ResourceDump dump)
		{
			dump = Dumps.Find(d => d.Id == id);
			return dump != null;
		}

		public void MarkAllAsMissing()
		{
			foreach (ResourceDump dump in Dumps)
			{
				dump.Updated = false;
			}
		}

		public void RemoveAllMarkedAsMissing()
		{
			Dumps.RemoveAll(d => !d.Updated);
		}
	}
}
