// Replacement for the framework's ModdingProfiler, written from its callers.
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Modding
{
	/// <summary>
	/// Profiles of the mod loader, under a "Modding" group.
	/// </summary>
	public class ModdingProfiler : AbstractModule<ModdingProfiler>
	{
		public IProfile FlushingPrefabs { get; private set; }

		public override void OnAdd(IProfileCollection collection)
		{
			Grouping grouping = new Grouping(collection, "Modding");
			FlushingPrefabs = new BasicProfileInDefault(collection, grouping, "Flushing prefabs");
		}
	}
}
