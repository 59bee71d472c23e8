/*
 * Carries the data for generating one terrain tile onto a worker and back.
 * TerrainGenerationPackage holds the heightmap and alphamap arrays.
 * TerrainGenThread.ExecuteThreadedWork builds the generator and texturer from those arrays, and
 * Apply later copies them into the tile's TerrainParent.
 */
using SeltaVel.Core.Threading;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using Frankfort.Threading;
using UnityEngine;

namespace SeltaVel.Ftd.Terrain
{
    public class TerrainGenerationPackage
    {
        public float[,] Heightmap { get; set; }

        public PerlinNoise PerlinGenerator { get; set; }

        public TerrainParent TerrainParent { get; set; }

        public MapTerrainInfo TerrainInfo { get; set; }

        public float[,,] Alphamaps { get; set; }

        public Vector3 Size { get; set; }

        /// <summary>
        /// Sizes the heightmap as the board's heightmap resolution squared. The alphamaps are half
        /// of one less than that resolution on each side, with six texture layers; for example, a
        /// resolution of 513 gives 256 by 256 by 6.
        /// </summary>
        public TerrainGenerationPackage(PerlinNoise generator, TerrainParent terrainParent, MapTerrainInfo mapTerrainInfo)
        {
            PerlinGenerator = generator;
            TerrainInfo = mapTerrainInfo;
            Heightmap = new float[WorldSpecification.i.BoardLayout.HeightMapResolution,
                WorldSpecification.i.BoardLayout.HeightMapResolution];
            TerrainParent = terrainParent;
            var alphamapResolution = (WorldSpecification.i.BoardLayout.HeightMapResolution - 1) / 2;
            Size = new Vector3(WorldSpecification.i.BoardLayout.TerrainSizeToGiveOverlap,
                WorldSpecification.i.BoardLayout.TerrainHeight,
                WorldSpecification.i.BoardLayout.TerrainSizeToGiveOverlap);
            Alphamaps = new float[alphamapResolution, alphamapResolution, 6];
        }

        /// <summary>
        /// Does nothing when there is no TerrainParent. Texture layers are set up for the biome
        /// before SetAlphamaps, so the terrain has splat prototypes for the alphamap layers being
        /// written.
        /// </summary>
        public void Apply()
        {
            if (TerrainParent == null) return;
            TerrainParent.ApplyHeightmap(Heightmap);
            SplatSetter.SetupTextures(TerrainParent.myTerrainData, TerrainInfo.Biome);
            TerrainParent.myTerrainData.SetAlphamaps(0, 0, Alphamaps);
            TerrainParent.SetTextured();
        }
    }

    public class TerrainGenThread : IThreadWorkerObject
    {
        public TerrainGenerationPackage Package { get; set; }

        public bool OutputApplied { get; set; }

        public TerrainGenThread(TerrainGenerationPackage package)
        {
            Package = package;
        }

        /// <summary>
        /// Touches only the package's arrays and values and leaves Unity terrain objects to Apply.
        /// ZeroAtEdges is called before TextureTerrain reads the heightmap.
        /// </summary>
        public void ExecuteThreadedWork()
        {
            var terrainGenerator = new TerrainGenerator(Package.Heightmap, Package.PerlinGenerator,
                Package.TerrainInfo.BoardAndTerrainCoordinates);
            terrainGenerator.ZeroAtEdges(Package.TerrainInfo);
            var terrainTexturer = new TerrainTexturer();
            terrainTexturer.TextureTerrain(Package.Alphamaps, Package.Heightmap, Package.Size);
        }

        public void AbortThreadedWork()
        {
        }
    }
}
