// Replacement for the framework's SchedulerProfile, written from its callers.
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Common.Scheduling
{
	/// <summary>
	/// The profiles timed around the scheduled updates of vehicles.
	/// </summary>
	public class SchedulerProfile : AbstractModule<SchedulerProfile>
	{
		public IProfile VehicleUpdate { get; private set; }

		public IProfile VehicleFixedUpdate { get; private set; }

		public IProfile NetworkSynchApplyClient { get; private set; }

		public IProfile TrackUpdate { get; private set; }

		public IProfile TrackMeshUpdate { get; private set; }

		public override void OnAdd(IProfileCollection collection)
		{
			Grouping grouping = new Grouping(collection, "Scheduler");
			VehicleUpdate = new BasicProfileInDefault(collection, grouping, "Vehicle update");
			VehicleFixedUpdate = new BasicProfileInDefault(collection, grouping, "Vehicle fixed update");
			NetworkSynchApplyClient = new BasicProfileInDefault(collection, grouping, "Network synch apply on client");
			TrackUpdate = new BasicProfileInDefault(collection, grouping, "Track update");
			TrackMeshUpdate = new BasicProfileInDefault(collection, grouping, "Track mesh update");
		}
	}
}
