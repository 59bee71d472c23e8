/*
 * A passive effect applied to a resource store over a time step.
 */
namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    public interface IPassive
    {
        void RunPassive(IResourceStore store, float dt);
    }
}
