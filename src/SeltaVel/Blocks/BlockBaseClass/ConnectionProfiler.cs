/*
 * Registers a profiling entry named "Connecting components" under a new "Component sets" grouping
 * when the module is added, and exposes it as ReaddingComponents.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Blocks.BlockBaseClass
{
	public class ConnectionProfiler : AbstractModule<ConnectionProfiler>
	{
		public IProfile ReaddingComponents { get; private set; }

		public override void OnAdd(IProfileCollection collection)
		{
			Grouping parent = new Grouping(collection, "Component sets");
			this.ReaddingComponents = new ProfileWithHierarchyRegisteredInHierarchyWithDefault(collection, parent, "Connecting components");
		}
	}
}
