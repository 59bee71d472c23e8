/*
 * Chooses what an altitude gauge measures from: sea, waves, terrain, or terrain combined with
 * waves or sea.
 */
namespace SeltaVel.Blocks
{
    public enum AltitudeGaugeType
    {
        SeaLevel,
        WaveLevel,
        TerrainLevel,
        TerrainAndWave,
        TerrainAndSea
    }
}
