/*
 * Creates five profiles under one "Misc." grouping in OnAdd and exposes each through a property,
 * for timing block fixed updates, explosions, EMP, the inertial navigation update and other work.
 * The properties stay null until OnAdd runs.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd
{
    public class MiscProfile : AbstractModule<MiscProfile>
    {
        public IProfile OtherStuff { get; private set; }

        public IProfile BlockUpdatesFixedUpdate { get; private set; }

        public IProfile Explosions { get; private set; }

        public IProfile Emp { get; private set; }

        public IProfile InertNavUpdate { get; private set; }

        public override void OnAdd(IProfileCollection collection)
        {
            var misc = new Grouping(collection, "Misc.");
            this.OtherStuff = new BasicProfileInDefault(collection, misc, "Stuff");
            this.BlockUpdatesFixedUpdate = new BasicProfileInDefault(collection, misc, "Block Updates Fixed Update");
            this.Explosions = new BasicProfileInDefault(collection, misc, "EXPLOSIONS");
            this.Emp = new BasicProfileInDefault(collection, misc, "EMP");
            this.InertNavUpdate = new BasicProfileInDefault(collection, misc, "Inert nav solution update");
        }
    }
}
