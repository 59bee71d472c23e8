/*
 * Registers the timing profiles used by missile code. When the module is added to a profile
 * collection, OnAdd creates a "Missiles" grouping and nine basic profiles under it, one for each
 * missile update stage. Each profile is exposed through a property that stays null until OnAdd has
 * run.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd.Missiles {
	public class MissileProfiler : AbstractModule<MissileProfiler> {
		public IProfile FixedUpdate { get; private set; }
		public IProfile MissileThrustAndManoeuvre { get; private set; }
		public IProfile GridCasting { get; private set; }
		public IProfile Physics { get; private set; }
		public IProfile Magnets { get; private set; }
		public IProfile Guidance { get; private set; }
		public IProfile Seekers { get; private set; }
		public IProfile Fusing { get; private set; }
		public IProfile WaterHeight { get; private set; }

		public override void OnAdd(IProfileCollection collection) {
			// Every profile below gets this same node, so they are listed together under Missiles.
			var missilesNode = new Grouping(collection, "Missiles");
			FixedUpdate = new BasicProfileInDefault(collection, missilesNode, "Missile Fixed Update");
			MissileThrustAndManoeuvre = new BasicProfileInDefault(collection, missilesNode, "Thrust and Manoeuvre");
			GridCasting = new BasicProfileInDefault(collection, missilesNode, "Grid casting");
			Physics = new BasicProfileInDefault(collection, missilesNode, "Physics");
			Magnets = new BasicProfileInDefault(collection, missilesNode, "Magnets");
			Guidance = new BasicProfileInDefault(collection, missilesNode, "Guidance");
			Seekers = new BasicProfileInDefault(collection, missilesNode, "Seekers");
			Fusing = new BasicProfileInDefault(collection, missilesNode, "Fusing");
			WaterHeight = new BasicProfileInDefault(collection, missilesNode, "Water height");
		}
	}
}
