/*
 * Registers the "Run map pathfind" profile entry that MapPathfind uses to time each search slice.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd.Pathfinding
{
	public class MapPathsProfile : AbstractModule<MapPathsProfile>
	{
		public IProfile Running { get; private set; }

		public override void OnAdd(IProfileCollection collection) => this.Running = (IProfile) new ProfileWithHierarchyRegisteredInHierarchy(collection, "Run map pathfind");
	}
}
