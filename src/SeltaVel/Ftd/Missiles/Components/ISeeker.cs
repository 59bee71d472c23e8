/*
 * A missile seeker component with a single Run step.
 */
namespace SeltaVel.Ftd.Missiles.Components
{
    public interface ISeeker
    {
        void Run();
    }
}
