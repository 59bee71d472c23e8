/*
 * Holds the height of one heightmap point and blends it toward a neighbouring terrain's height
 * near their shared edge.
 */
using SeltaVel.Core.Maths;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;

namespace SeltaVel.Ftd.Terrain
{
    public struct StitchSlot
    {
        private TerrainPointNoAltitude _terrainPoint;

        public float Height { get; private set; }

        public StitchSlot(MapTerrainInfo TI, TerrainPointNoAltitude terrainPoint)
        {
            _terrainPoint = terrainPoint;
            var perlinGenerator = TI.Generator;
            var beforeAdjustment = perlinGenerator.GetValue(terrainPoint.TerrainX, terrainPoint.TerrainY,
                WorldSpecification.i.BoardLayout.HeightMapResolution,
                WorldSpecification.i.BoardLayout.HeightMapResolution);
            Height = TI.ApplyEdgeEffect(beforeAdjustment, terrainPoint.TerrainX, terrainPoint.TerrainY);
        }

        public StitchSlot(float height, TerrainPointNoAltitude terrainPoint)
        {
            _terrainPoint = terrainPoint;
            Height = height;
        }

        /// <summary>
        /// Measures, in heightmap samples, the distance from this point to the edge named by
        /// eCompass. Any other compass value keeps StitchWidth, which leaves the height unchanged.
        /// The weight t is 0 at one sample or less from the edge, which gives the mean of both
        /// heights. It is 1 at StitchWidth - 1 or more, which keeps this height, and it follows a
        /// smooth curve in between. For example, with StitchWidth 11, a point 1 sample in takes the
        /// mean and a point 10 samples in keeps its own height.
        /// </summary>
        public void StitchWith(float otherHeight, CompassPoint eCompass)
        {
            var edgeDistance = WorldSpecification.i.BoardLayout.StitchWidth;
            switch (eCompass)
            {
                case CompassPoint.North:
                    edgeDistance = WorldSpecification.i.BoardLayout.HeightMapResolution - _terrainPoint.TerrainX - 1;
                    break;
                case CompassPoint.East:
                    edgeDistance = WorldSpecification.i.BoardLayout.HeightMapResolution - _terrainPoint.TerrainY - 1;
                    break;
                case CompassPoint.South:
                    edgeDistance = _terrainPoint.TerrainX;
                    break;
                case CompassPoint.West:
                    edgeDistance = _terrainPoint.TerrainY;
                    break;
            }

            var t = Mathf.SmoothStep(0.0f, 1f,
                Mathf.InverseLerp(1f, WorldSpecification.i.BoardLayout.StitchWidth - 1, edgeDistance));
            Height = Mathf.Lerp((otherHeight + Height) / 2f, Height, t);
        }
    }
}
