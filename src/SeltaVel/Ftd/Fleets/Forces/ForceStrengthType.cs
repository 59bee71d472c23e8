/*
 * Two categories of force strength: air or fast, and ground or slow.
 */
namespace SeltaVel.Ftd.Fleets.Forces
{
    public enum ForceStrengthType
    {
        AirOrFast,

        GroundOrSlow
    }
}
