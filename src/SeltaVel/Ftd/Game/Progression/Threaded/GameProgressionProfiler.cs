/*
 * Registers a profiling group named "Game progression" that holds one "All threaded work" profile.
 * ThreadedGameCalcs starts and finishes this profile around its work when profiling is active.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd.Game.Progression.Threaded
{
	public class GameProgressionProfiler : AbstractModule<GameProgressionProfiler>
	{
		public IProfile ThreadedWork { get; private set; }

		public override void OnAdd(IProfileCollection collection)
		{
			Grouping parent = new Grouping(collection, "Game progression");
			this.ThreadedWork = new BasicProfileInDefault(collection, parent, "All threaded work");
		}
	}
}
