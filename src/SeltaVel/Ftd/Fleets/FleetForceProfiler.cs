/*
 * Registers a "Fleets and forces" grouping in the profile collection when the module is added, and
 * exposes one profile inside it for out-of-play management.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd.Fleets
{
    public class FleetForceProfiler : AbstractModule<FleetForceProfiler>
    {
        public IProfile OutOfPlayManagement { get; private set; }

        public override void OnAdd(IProfileCollection collection)
        {
            var fleets = new Grouping(collection, "Fleets and forces");
            OutOfPlayManagement = new BasicProfileInDefault(collection, fleets, "Out of play management");
        }
    }
}
