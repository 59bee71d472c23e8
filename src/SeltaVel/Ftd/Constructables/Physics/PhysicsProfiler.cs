/*
 * Creates the profiles that time the stages of vehicle physics work and keeps each one in a
 * property so callers can reach it. All nine profiles are built in OnAdd against the collection
 * passed in, and they share one "Vehicle Physics" grouping.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd.Constructables.Physics
{
    /// <summary>
    ///     Profiles for measuring vehicle physics performance.
    /// </summary>
    public class PhysicsProfiler : AbstractModule<PhysicsProfiler>
    {
        /// <summary>
        /// Null until OnAdd has run, like every property here; the private setter means only OnAdd
        /// assigns it.
        /// </summary>
        public IProfile MainFixedUpdate { get; private set; }

        public IProfile VehicleFixedUpdate { get; private set; }

        public IProfile InertiaTensor { get; private set; }

        public IProfile ProjectedArea { get; private set; }

        public IProfile CalculateAndApplyForces { get; private set; }

        public IProfile Drag { get; private set; }

        public IProfile Buoyancy { get; private set; }

        public IProfile InertiaModification { get; private set; }

        public IProfile MassModification { get; private set; }

        public override void OnAdd(IProfileCollection collection)
        {
            // Every profile below takes both the collection and this grouping, so the grouping
            // must exist first. The two fixed-update profiles are created after the seven stage
            // profiles, not in the order they are declared.
            var grouping = new Grouping(collection, "Vehicle Physics");
            InertiaTensor = new BasicProfileInDefault(collection, grouping, "Inertia Tensor");
            ProjectedArea = new BasicProfileInDefault(collection, grouping, "Projected Area");
            CalculateAndApplyForces = new BasicProfileInDefault(collection, grouping, "Calculate and apply forces");
            Drag = new BasicProfileInDefault(collection, grouping, "Drag");
            Buoyancy = new BasicProfileInDefault(collection, grouping, "Buoyancy");
            InertiaModification = new BasicProfileInDefault(collection, grouping, "Inertia modification of rigidbody");
            MassModification = new BasicProfileInDefault(collection, grouping, "Mass modification of rigidbody");
            MainFixedUpdate = new BasicProfileInDefault(collection, grouping, "Mainconstruct fixed update");
            VehicleFixedUpdate = new BasicProfileInDefault(collection, grouping, "Vehicle fixed update");
        }
    }
}
