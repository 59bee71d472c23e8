/*
 * Turns a world position into a terrain altitude, and derives heights above terrain, sea level or
 * waves from that altitude. AltitudeForUniversalPosition maps the position to a tile and a
 * height-map point. It returns a cached altitude when the cache slot still belongs to the same
 * tile. Otherwise it computes the altitude through TerrainRelativeHeightForBoardAndTerrainPoint,
 * scales the relative value by the terrain height and offsets it by the sea bed. Points near a
 * tile border are combined with the neighbouring tiles, corners included. The cache is one static
 * grid shared by all tiles: it is created lazily, replaced by ResetCache and dropped by ClearCache
 * on test teardown.
 */
using System;
using System.Linq;
using System.Threading;
using SeltaVel.Core;
using SeltaVel.Core.HandyFlags;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Environments;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeltaVel.Ftd.Terrain
{
    /// <summary>
    /// Just a cache for the terrain height.
    /// </summary>
    public static class StaticTerrainAltitude
    {
        #region Support

        /// <summary>Checks to see if the height has already been established.</summary>

        private class AltCheckResult
        {
            /// <summary>
            /// Holds one cached altitude together with the terrain coordinate it was computed for.
            /// The coordinate is needed because every tile maps onto the same cache slots.
            /// </summary>
            public AltCheckResult(WorldTerrainCoord v2, float altitude)
            {
                V2       = v2;
                Altitude = altitude;
            }

            public WorldTerrainCoord V2 { get; set; }
            public float             Altitude { get; set; }
        }

        #endregion

        /// <summary>Caches terrain height values to stop costly look ups.</summary>
        private static AltCheckResult[,] _cache = null;

        /// <summary> A cached {BoardAndTerrainCoord}, to avoid expensive GC allocations.</summary>
        private static ThreadLocal<BoardAndTerrainCoord> _copy =
            new ThreadLocal<BoardAndTerrainCoord>(() => new BoardAndTerrainCoord());

        /// <summary> A cached {BoardAndTerrainCoord}, to avoid expensive GC allocations.</summary>
        private static ThreadLocal<BoardAndTerrainCoord> __copy =
            new ThreadLocal<BoardAndTerrainCoord>(() => new BoardAndTerrainCoord());

        /// <summary>
        /// Registers ClearCache for the universe teardown phase, so a test does not see altitudes
        /// cached from an earlier world.
        /// </summary>
        static StaticTerrainAltitude()
        {
            TestTearDown.RegisterForStaticReset(TeardownPhase.Universe, ClearCache);
        }

        public static Vector3d MoveUniversalPositionAtLeastXUnitsAboveTerrain(Vector3d p, float requiredHeight)
        {
            float alt = AltitudeForUniversalPosition(p);

            // Only raises the point and never lowers it: with terrain at 10 and 5 required, y = 12
            // becomes 15, while y = 20 is kept.
            if (p.y < alt + requiredHeight) p.y = alt + requiredHeight;

            return p;
        }

        public static float HeightAboveTerrainOrSeaLevel(Vector3 position)
        {
            float height = AltitudeForGameWorldPositionInMainFrame(position);

            // The higher of terrain and the flat water level counts as the surface. Over sea floor
            // at -30 with water at 0, a point at y = 5 is 5 above it.
            height = Mathf.Max(height, Planet.i.World.Physics.WaterLevel);

            return position.y - height;
        }

        /// <summary>
        /// Works like HeightAboveTerrainOrSeaLevel, but the water surface comes from the current
        /// wave settings at this point instead of the flat water level.
        /// </summary>
        public static float HeightAboveTerrainOrSeaWaveLevel(Vector3 position)
        {
            var    waveSettings = FtdEnvironmentManager.Instance.GetCurrentWaveSettings();
            float height        = AltitudeForGameWorldPositionInMainFrame(position);
            float waterHeight   = UniMath.MainFrame.GetWaterHeightAtFramePoint(waveSettings, position);

            height = Mathf.Max(height, waterHeight);

            return position.y - height;
        }

        /// <summary>
        /// Ignores terrain entirely. The result is negative when the point lies under the wave
        /// surface.
        /// </summary>
        public static float HeightAboveSeaWaveLevel(Vector3 position)
        {
            var   waveSettings = FtdEnvironmentManager.Instance.GetCurrentWaveSettings();
            float waterHeight  = UniMath.MainFrame.GetWaterHeightAtFramePoint(waveSettings, position);

            return position.y - waterHeight;
        }

        /// <summary>
        /// Negative when the point lies below the terrain surface at its horizontal position.
        /// </summary>
        public static float HeightAboveTerrain(Vector3 position)
        {
            float height = AltitudeForGameWorldPositionInMainFrame(position);

            return position.y - height;
        }

        /// <summary>
        /// Replaces the cache with an empty grid of HeightMapResolution by HeightMapResolution
        /// entries, so every later lookup recomputes its altitude.
        /// </summary>
        public static void ResetCache()
        {
            _cache = new AltCheckResult[WorldSpecification.i.BoardLayout.HeightMapResolution,
                WorldSpecification.i.BoardLayout.HeightMapResolution];
        }

        /// <summary>
        /// Drops the grid entirely; the next AltitudeForUniversalPosition call allocates a new one
        /// at the current resolution.
        /// </summary>
        private static void ClearCache()
        {
            _cache = null;
        }

        /// <summary>
        /// Converts a main-frame position to a universal one first, so the tile lookup and the
        /// cache always work in universal coordinates.
        /// </summary>
        public static float AltitudeForGameWorldPositionInMainFrame(Vector3 posInMainFrame)
        {
            var p = PlanetList.MainFrame.FramePositionToUniversalPosition(posInMainFrame);
            return AltitudeForUniversalPosition(p);
        }

        public static float AltitudeForUniversalPosition(Vector3d universalPosition)
        {
            // With terrain height disabled, every position reports the bottom of the world.
            if (!HandyFlag.CareAboutTerrainHeight)
            {
                return -(float) WorldSpecification.i.BoardLayout.WorldHeightAndDepth;
            }

            // Lazy creation covers the first call and any call after ClearCache.
            _cache = _cache ?? new AltCheckResult[WorldSpecification.i.BoardLayout.HeightMapResolution,
                         WorldSpecification.i.BoardLayout.HeightMapResolution];
            var terrainCoord = StaticCoordTransforms.UniversalPositionToTerrainCoord(universalPosition);
            var boardCoord = terrainCoord.ToBoardAndTerrain();

            // Positions outside any valid board get the same bottom-of-world value as when terrain
            // height is disabled.
            if (!boardCoord.IsValid)
            {
                return -WorldSpecification.i.BoardLayout.WorldHeightAndDepth;
            }

            var terrainPos     = StaticCoordTransforms.WorldTerrainCoordToUniversalPositionOfTerrainGameObject(terrainCoord);
            // Converts the offset from the tile's origin into a height-map index; see
            // UniversalPosToTerrainPos.
            var terrainPointNoAltitude = UniversalPosToTerrainPos(universalPosition, terrainPos);

            if (terrainPointNoAltitude.InBounds)
            {
                var cached = _cache[terrainPointNoAltitude.TerrainX, terrainPointNoAltitude.TerrainY];

                // The same index in every tile shares this slot, so a hit counts only if it was
                // stored for this terrain coordinate. Otherwise the altitude is recomputed and the
                // slot is overwritten.
                if (cached != null && cached.V2.CompareTo(terrainCoord)) return cached.Altitude;

                // The relative height is scaled and shifted to a world altitude. For example, 0.25
                // with TerrainHeight 400 and SeaBed -200 gives -100.
                var result = (TerrainRelativeHeightForBoardAndTerrainPoint(boardCoord, terrainPointNoAltitude) *
                              WorldSpecification.i.BoardLayout.TerrainHeight) +
                             WorldSpecification.i.BoardLayout.SeaBed;
                _cache[terrainPointNoAltitude.TerrainX, terrainPointNoAltitude.TerrainY] =
                    new AltCheckResult(terrainCoord, result);
                return result;
            }

            // Points whose index falls outside the height map are neither computed nor cached;
            // they read as sea bed.
            return WorldSpecification.i.BoardLayout.SeaBed;
        }

        /// <summary>
        /// Returns the unscaled height at a height-map point of tile v4. Interior points read the
        /// tile's generator and edge effect directly. Points in a stitch zone are combined with the
        /// matching points of each neighbouring tile whose coordinates pass CheckCoordinates.
        /// Out-of-bounds points return SeaBed unscaled.
        /// </summary>
        public static float TerrainRelativeHeightForBoardAndTerrainPoint(BoardAndTerrainCoord v4,
                                                                         TerrainPointNoAltitude P)
        {
            if (!P.InBounds)
            {
                return WorldSpecification.i.BoardLayout.SeaBed;
            }

            MapTerrainInfo mapTerrainInfo = v4.TerrainInfo;
            float          returnedResult = 0;

            if (!P.InStitchZone)
            {
                var perlin = mapTerrainInfo.Generator;
                float result = perlin.GetValue(P.TerrainX,
                    P.TerrainY,
                    WorldSpecification.i.BoardLayout.HeightMapResolution,
                    WorldSpecification.i.BoardLayout.HeightMapResolution);
                result         = mapTerrainInfo.ApplyEdgeEffect(result, P.TerrainX, P.TerrainY);
                returnedResult = result;
            }
            else
            {
                // The slot starts from this tile's own height at P. Each StitchWith call below
                // feeds in a neighbour's height for one side.
                var myslot = new StitchSlot(mapTerrainInfo, P);
                 // A thread-local scratch coordinate, reused so no object is allocated per lookup.
                 // Each thread gets its own instance. Each side reloads it from v4 before
                 // offsetting, so an earlier side's step does not carry over.
                 BoardAndTerrainCoord copy = _copy.Value;
                //perform stitching for four sides
                if (P.InStitchZoneEast)
                {
                    v4.GetCopy(copy);
                    copy.TerrainArrayEast++;

                    if (copy.CheckCoordinates())
                    {
                        myslot.StitchWith(OtherStitchSlot.Height(copy.TerrainInfo, P.GetStitchComposite(CompassPoint.East)),
                            CompassPoint.East);
                    }
                }

                if (P.InStitchZoneWest)
                {
                    v4.GetCopy(copy);
                    copy.TerrainArrayEast--;


                    if (copy.CheckCoordinates())
                    {
                        myslot.StitchWith(OtherStitchSlot.Height(copy.TerrainInfo, P.GetStitchComposite(CompassPoint.West)),
                            CompassPoint.West);
                    }
                }

                if (P.InStitchZoneNorth)
                {
                    // A second scratch coordinate is needed because copy still holds the north
                    // neighbour while the diagonal tile is derived from it.
                    BoardAndTerrainCoord diagonalCopy = __copy.Value;
                    v4.GetCopy(copy);
                    copy.TerrainArrayNorth++;


                    if (copy.CheckCoordinates())
                    {
                        var  pNorth  = P.GetStitchComposite(CompassPoint.North);
                        float height = 0;

                        // At a corner, the north neighbour's height is first stitched with the
                        // tile diagonally across, so the value used for the north side already
                        // includes the diagonal tile.
                        if (P.InStitchZoneEast)
                        {
                            var cornerStitch = new StitchSlot(copy.TerrainInfo, pNorth);
                            copy.GetCopy(diagonalCopy);
                            diagonalCopy.TerrainArrayEast++;

                            if (diagonalCopy.CheckCoordinates())
                            {
                                cornerStitch.StitchWith(
                                    OtherStitchSlot.Height(diagonalCopy.TerrainInfo,
                                        pNorth.GetStitchComposite(CompassPoint.East)),
                                    CompassPoint.East);
                            }

                            height = cornerStitch.Height;
                        }
                        else if (P.InStitchZoneWest)
                        {
                            var cornerStitch = new StitchSlot(copy.TerrainInfo, pNorth);
                            copy.GetCopy(diagonalCopy);
                            diagonalCopy.TerrainArrayEast--;
                            TerrainPointNoAltitude pNorthWest = pNorth.GetStitchComposite(CompassPoint.West);

                            if (diagonalCopy.CheckCoordinates())
                            {
                                cornerStitch.StitchWith(OtherStitchSlot.Height(diagonalCopy.TerrainInfo, pNorthWest), CompassPoint.West);
                            }

                            height = cornerStitch.Height;
                        }
                        else
                        {
                            // Away from the east and west bands, the north tile's height at the
                            // composite point is used as is.
                            height = OtherStitchSlot.Height(copy.TerrainInfo, pNorth);
                        }

                        // If the north tile fails CheckCoordinates, this call is skipped and the
                        // north side stays unstitched.
                        myslot.StitchWith(height, CompassPoint.North);
                    }
                }

                // Same steps as the north side, stepping one tile south instead.
                if (P.InStitchZoneSouth)
                {
                    BoardAndTerrainCoord diagonalCopy = __copy.Value;
                    v4.GetCopy(copy);
                    copy.TerrainArrayNorth--;


                    if (copy.CheckCoordinates())
                    {
                        var  pSouth  = P.GetStitchComposite(CompassPoint.South);
                        float height = 0;

                        if (P.InStitchZoneEast)
                        {
                            var cornerStitch = new StitchSlot(copy.TerrainInfo, pSouth);
                            copy.GetCopy(diagonalCopy);
                            diagonalCopy.TerrainArrayEast++;

                            if (diagonalCopy.CheckCoordinates())
                            {
                                cornerStitch.StitchWith(OtherStitchSlot.Height(diagonalCopy.TerrainInfo, pSouth.GetStitchComposite(CompassPoint.East)), CompassPoint.East);
                            }

                            height = cornerStitch.Height;
                        }
                        else if (P.InStitchZoneWest)
                        {
                            var cornerStitch = new StitchSlot(copy.TerrainInfo, pSouth);
                            copy.GetCopy(diagonalCopy);
                            diagonalCopy.TerrainArrayEast--;
                            TerrainPointNoAltitude pSouthWest = pSouth.GetStitchComposite(CompassPoint.West);

                            if (diagonalCopy.CheckCoordinates())
                            {
                                cornerStitch.StitchWith(OtherStitchSlot.Height(diagonalCopy.TerrainInfo, pSouthWest), CompassPoint.West);
                            }

                            height = cornerStitch.Height;
                        }
                        else
                        {
                            height = OtherStitchSlot.Height(copy.TerrainInfo, pSouth);
                        }


                        myslot.StitchWith(height, CompassPoint.South);
                    }
                }

                returnedResult = myslot.Height;
            }

            return returnedResult;
        }

        #region transforms

        /// <summary>
        /// Maps a universal position to the nearest height-map index in the tile whose origin is
        /// terrainPos. The horizontal offset is divided by the tile size, scaled by resolution
        /// minus one and then rounded.
        /// </summary>
        private static TerrainPointNoAltitude UniversalPosToTerrainPos(Vector3d globalPosition, Vector3d terrainPos)
        {
            var p = globalPosition - terrainPos;
            p.x /= WorldSpecification.i.BoardLayout.TerrainSizeToGiveOverlap;
            p.z /= WorldSpecification.i.BoardLayout.TerrainSizeToGiveOverlap;
            // For example, with a size of 1000 and a resolution of 513, an offset of x = 500 gives
            // 0.5 * 512 = 256.
            p.x *= WorldSpecification.i.BoardLayout.HeightMapResolution - 1;
            p.z *= WorldSpecification.i.BoardLayout.HeightMapResolution - 1;
            var tZ = Mathf.RoundToInt((float) p.z);
            var tX = Mathf.RoundToInt((float) p.x);
            // The constructor takes Z first, then X.
            return new TerrainPointNoAltitude(tZ, tX);
        }

        #endregion
    }
}
