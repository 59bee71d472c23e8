// Replacement for the framework's AllBuildersStore, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.StrategicAi.Building;

namespace SeltaVel.StrategicAi.Storage
{
	/// <summary>
	/// Every builder unit, found by id. Before a refresh all are marked unused; those the refresh
	/// does not mark updated again are removed.
	/// </summary>
	public class AllBuildersStore
	{
		public List<BuilderUnit> Builders { get; set; } = new List<BuilderUnit>();

		public void AddBuilder(BuilderUnit builder)
		{
			Builders.Add(builder);
		}

		public bool GetBuilder(ObjectId id, out BuilderUnit builder)
		{
			builder = Builders.Find(b => b.Id == id);
			return builder != null;
		}

		public void MarkAllAsUnused()
		{
			foreach (BuilderUnit builder in Builders)
			{
				builder.Updated = false;
				builder.CurrentlyBuildableItems.Clear();
			}
		}

		public void RemoveUnused()
		{
			Builders.RemoveAll(b => !b.Updated);
		}
	}
}
