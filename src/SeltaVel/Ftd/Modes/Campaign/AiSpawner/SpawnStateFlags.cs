/*
 * Spawn state flags that combine, so IsInPlay | MaximiseResources is 5.
 */
using System;

namespace SeltaVel.Ftd.Modes.Campaign.AiSpawner
{
    [Flags]
    public enum SpawnStateFlags
    {
        None = 0,
        IsInPlay = 1,
        IsZeroHealth = 2,
        MaximiseResources = 4,
    }
}
