/*
 * A power consumer in extrapolation. It holds required and provided power, considers headroom in a
 * store, applies changes and cleans up.
 */
namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    public interface IPowerUser
    {
        float PowerRequired { get; set; }

        float PowerProvided { get; set; }

        void ConsiderHeadroom(IResourceStore store, float dt);

        float PowerStillRequired { get; }

        void ApplyChanges(IResourceStore store, float dt);

        float K { get; }

        bool Essential { get; set; }

        void CleanUp();
    }
}
