/*
 * Computes one terrain point's height by sampling the terrain's noise generator at the board's
 * heightmap resolution and passing the result through ApplyEdgeEffect, the same steps the
 * computing StitchSlot constructor takes.
 */
using SeltaVel.Core.Maths;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;

namespace SeltaVel.Ftd.Terrain
{
    public static class OtherStitchSlot
    {
        public static float Height(MapTerrainInfo TI, TerrainPointNoAltitude TP)
        {
            var perlinGenerator = TI.Generator;
            var beforeAdjustment = perlinGenerator.GetValue(TP.TerrainX, TP.TerrainY,
                WorldSpecification.i.BoardLayout.HeightMapResolution,
                WorldSpecification.i.BoardLayout.HeightMapResolution);
            return TI.ApplyEdgeEffect(beforeAdjustment, TP.TerrainX, TP.TerrainY);
        }
    }
}
