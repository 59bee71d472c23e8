// Replacement for the framework's BuilderUnit, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Building
{
	/// <summary>
	/// A worker that can build (a headquarters), with the designs it can build now.
	/// </summary>
	public class BuilderUnit
	{
		public BuilderUnit(ObjectId id, Worker worker)
		{
			Id = id;
			Worker = worker;
		}

		public ObjectId Id { get; set; }

		public Worker Worker { get; set; }

		/// <summary>The designs this unit can build, and whether each may be built now.</summary>
		public List<KeyValuePair<BuildableItemSpec, bool>> CurrentlyBuildableItems { get; set; } = new List<KeyValuePair<BuildableItemSpec, bool>>();

		public bool Updated { get; set; }

		public void AddCurrentlyBuildableItem(BuildableItemSpec item, bool buildable)
		{
			CurrentlyBuildableItems.RemoveAll(pair => ReferenceEquals(pair.Key, item));
			CurrentlyBuildableItems.Add(new KeyValuePair<BuildableItemSpec, bool>(item, buildable));
		}
	}
}
