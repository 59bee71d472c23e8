/*
 * Registers five named timing profiles under a "Projectiles" group when added to a profile
 * collection. Other code brackets its work with Start and Finish on them, as the casting system
 * does for construct and object casts and the pool does for its per-step update.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd.Game.Pools
{
	public class ProjectileProfiler : AbstractModule<ProjectileProfiler>
	{
		public IProfile CastingConstructs { get; private set; }

		public IProfile CastingObjects { get; private set; }

		public IProfile GroundHit { get; private set; }

		public IProfile AllFixed { get; private set; }

		public IProfile FragmentsFixed { get; private set; }

		public override void OnAdd(IProfileCollection collection)
		{
			Grouping grouping = new Grouping(collection, "Projectiles");
			CastingConstructs = new BasicProfileInDefault(collection, grouping, "Casting constructs");
			CastingObjects = new BasicProfileInDefault(collection, grouping, "Casting objects");
			GroundHit = new BasicProfileInDefault(collection, grouping, "Check for ground hit");
			AllFixed = new BasicProfileInDefault(collection, grouping, "All projectiles fixed update");
			FragmentsFixed = new BasicProfileInDefault(collection, grouping, "Fragments fixed update");
		}
	}
}
