/*
 * Lists what a gauge display can show, grouped in blocks of a thousand: speeds from 1000,
 * orientation from 2000, altitudes from 3000, and drive signals from 4000 to 7000.
 */
namespace SeltaVel.Blocks.Decorative.Display
{
    public enum GaugeDisplayType
    {
        None = 0,
        /// <summary>
        /// Members count up implicitly within a block, so GroundUpSpeed is 1001 and Yaw is 2002,
        /// and inserting a member shifts only later members of that block.
        /// </summary>
        GroundForwardSpeed = 1000,
        GroundUpSpeed,
        GroundRightSpeed,
        LocalForwardSpeed,
        LocalUpSpeed,
        LocalRightSpeed,
        Speed,
        Roll = 2000,
        Pitch,
        Yaw,
        AltitudeAboveMeanSeaLevel = 3000,
        AltitudeAboveWaves,
        AltitudeAboveTerrain,
        AltitudeAboveTerrainAndWaves,
        SignalForward = 4000,
        SignalUp,
        SignalRight,
        SignalRoll = 5000,
        SignalPitch,
        SignalYaw,
        SignalMain = 6000,
        SignalSecondary,
        SignalTertiary,
        SignalA = 7000,
        SignalB,
        SignalC,
        SignalD,
        SignalE
    }
}
