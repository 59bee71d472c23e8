/*
 * Registers a "Blueprint sync" profiling group with one "Run" profile, which BlueprintSync starts
 * and finishes when profiling is active.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Hash
{
    public class BlueprintSyncProfile : AbstractModule<BlueprintSyncProfile>
    {
        public IProfile Run{get;private set;}

        public override void OnAdd(IProfileCollection collection)
        {
            var group = new Grouping(collection, "Blueprint sync");
            Run = new BasicProfileInDefault(collection, group, "Run");
        }
    }
}
