/*
 * Base for passives that act on a resource store over a time step dt.
 */
using SeltaVel.Core.Help;

namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    public abstract class AbstractPassive : IPassive
    {
        public abstract void RunPassive(IResourceStore store, float dt);
    }
}
