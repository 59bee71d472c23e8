/*
 * Pairs a board-and-terrain coordinate with a biome and stores the world terrain coordinate
 * derived from it at construction. GetCoordString renders the board and terrain-array indices for
 * log messages.
 */
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World.Layouts;

namespace SeltaVel.Ftd.Terrain
{
    public class TerrainInfo
    {
        public readonly BoardAndTerrainCoord BoardTerrainCoord;
        public readonly enumBiome            Biome;
        public readonly WorldTerrainCoord    WorldTerrainCoord;

        public TerrainInfo(BoardAndTerrainCoord v4, enumBiome biome)
        {
            BoardTerrainCoord = v4;
            Biome             = biome;
            WorldTerrainCoord = v4.ToWorldTerrainCoord();
        }

        public string GetCoordString()
        {
            return "[" + BoardTerrainCoord.BoardEast + "," + BoardTerrainCoord.BoardNorth + "](" +
                   BoardTerrainCoord.TerrainArrayEast + "," + BoardTerrainCoord.TerrainArrayNorth + ")";
        }
    }
}
