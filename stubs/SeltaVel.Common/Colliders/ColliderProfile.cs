// Replacement for the framework's ColliderProfile, written from its callers.
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// The profiles timed around collisions and tractor beams.
	/// </summary>
	public class ColliderProfile : AbstractModule<ColliderProfile>
	{
		public IProfile OnCollisionEnterConstruct { get; private set; }

		public IProfile OnCollisionEnterConstructApplyDamage { get; private set; }

		public IProfile ThreadedCollisionDamage { get; private set; }

		public IProfile TractorBeamRun { get; private set; }

		public override void OnAdd(IProfileCollection collection)
		{
			Grouping grouping = new Grouping(collection, "Colliders");
			OnCollisionEnterConstruct = new BasicProfileInDefault(collection, grouping, "On collision enter construct");
			OnCollisionEnterConstructApplyDamage = new BasicProfileInDefault(collection, grouping, "On collision enter construct apply damage");
			ThreadedCollisionDamage = new BasicProfileInDefault(collection, grouping, "Threaded collision damage");
			TractorBeamRun = new BasicProfileInDefault(collection, grouping, "Tractor beam run");
		}
	}
}
