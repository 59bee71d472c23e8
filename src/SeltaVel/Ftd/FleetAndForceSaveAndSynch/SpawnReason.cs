/*
 * Flags for why something spawned. Default equals Fresh and LoadingAndSaving equals None.
 */
using System;

namespace SeltaVel.Ftd.FleetAndForceSaveAndSynch
{
    [Flags]
    public enum SpawnReason
    {
        None = 0,
        Fresh = 1 << 0,
        Story = 1 << 1,
        Default = Fresh,
        LoadingAndSaving = None
    }
}
