/*
 * Builds the terrain texture layer list for a biome. SetupTextures picks a texture set and appends
 * each texture through AddSplatPrototype into the shared static splatPrototypes array. It then
 * gives that array to the TerrainData and resets it to empty. Because the array is static, one
 * SetupTextures call must finish before another begins.
 */
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;

namespace SeltaVel.Ftd.Terrain
{
    public static class SplatSetter
    {
        /// <summary>
        /// Grows the array to index + 1 entries and copies the texture and tile size of every entry
        /// below index. It therefore expects splatPrototypes to already hold at least index
        /// entries, which SetupTextures ensures by adding indices 0, 1, 2 in turn. Layer 1 tiles at
        /// 50 by 50; every other layer tiles at 10 by 10.
        /// </summary>
        public static void AddSplatPrototype(Texture2D tex, int index)
        {
            var newPrototypes = new SplatPrototype[index + 1];
            var tileSize = new Vector2(10f, 10f);
            if (index == 1)
            {
                tileSize = new Vector2(50f, 50f);
            }

            for (var i = 0; i <= index; i++)
            {
                newPrototypes[i] = new SplatPrototype();
                if (i == index)
                {
                    newPrototypes[i].texture = tex;
                    newPrototypes[i].tileSize = tileSize;
                }
                else
                {
                    newPrototypes[i].texture = splatPrototypes[i].texture;
                    newPrototypes[i].tileSize = splatPrototypes[i].tileSize;
                }
            }

            splatPrototypes = newPrototypes;
        }

        public static void SetupTextures(TerrainData TD, enumBiome biome)
        {
            if (biome == enumBiome.grassland)
            {
                SetupTextures(TD, WorldTextureManager.GetGrassBiomeTextures());
                return;
            }

            if (biome == enumBiome.snow)
            {
                SetupTextures(TD, WorldTextureManager.GetSnowBiomeTextures());
                return;
            }

            if (biome == enumBiome.sand)
            {
                SetupTextures(TD, WorldTextureManager.GetDesertBiomeTextures());
                return;
            }

            if (biome == enumBiome.lava)
            {
                SetupTextures(TD, WorldTextureManager.GetVolcanoBiomeTextures());
                return;
            }

            // Any biome other than grassland, snow, sand or lava falls back to the grassland
            // textures.
            SetupTextures(TD, WorldTextureManager.GetGrassBiomeTextures());
        }

        public static void SetupTextures(TerrainData TD, Texture2D[] textures)
        {
            var layerIndex = 0;
            var i = 0;
            var textureCount = textures.Length;
            while (i < textureCount)
            {
                AddSplatPrototype(textures[i], layerIndex);
                layerIndex++;
                i++;
            }

            TD.splatPrototypes = splatPrototypes;
            // Resetting here makes the next SetupTextures call start again from layer 0 instead of
            // extending this terrain's layers.
            splatPrototypes = new SplatPrototype[0];
        }

        public static SplatPrototype[] splatPrototypes = new SplatPrototype[0];
    }
}
