// Replacement for the framework's AllWorkerStore, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Storage
{
	/// <summary>
	/// Every team's workers, found by id. Before a refresh all are marked inactive; those the
	/// refresh does not mark updated again are removed.
	/// </summary>
	public class AllWorkerStore
	{
		public List<Worker> Workers { get; set; } = new List<Worker>();

		public void Add(Worker worker)
		{
			Workers.Add(worker);
		}

		public bool GetWorker(ObjectId id, out Worker worker)
		{
			worker = Workers.Find(w => w.Id == id);
			return worker != null;
		}

		public void MarkAllAsInactive()
		{
			foreach (Worker worker in Workers)
			{
				worker.Updated = false;
			}
		}

		public void RemoveInactive()
		{
			Workers.RemoveAll(w => !w.Updated);
		}
	}
}
