/*
 * True when any bit of flags is set in value, not only when all of them are.
 */
namespace SeltaVel.Ftd.Modes.Campaign.AiSpawner
{
    public static class SpawnStateFlagsExtensions
    {
        public static bool HasAFlagNoGarbage(this SpawnStateFlags value, SpawnStateFlags flags)
        {
            return (value & flags) != 0;
        }
    }
}
