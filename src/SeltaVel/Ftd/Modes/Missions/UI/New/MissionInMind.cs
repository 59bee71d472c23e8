/*
 * Which mission choice is pending: none, new or continue.
 */
namespace SeltaVel.Ftd.Modes.Missions.UI.New
{
    public enum MissionInMind
    {
        None,
        New,
        Continue
    }
}
