/*
 * Fills one tile's height map from Perlin noise, then makes its border bands agree with the
 * neighbouring tiles. ZeroAtEdges runs the noise over the whole array and applies the tile's edge
 * effect to each cell. For cells within StitchWidth of an edge, it then combines the value with
 * the heights of the adjacent tiles. It follows the same east, west, north, south order and the
 * same corner handling as StaticTerrainAltitude. Results are written back into the array passed to
 * the constructor, so the caller's array holds the finished map.
 */
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Planets.World;

namespace SeltaVel.Ftd.Terrain
{
    public class TerrainGenerator
    {
        /// <summary>
        /// The noise source that ZeroAtEdges runs over the whole map; it must be non-null before
        /// that call.
        /// </summary>
        public PerlinNoise _perlin { get; set; } = null;

        /// <summary>
        /// The small default array is replaced by the constructor's array. The loops index it up to
        /// HeightMapResolution minus one in both dimensions.
        /// </summary>
        private float[,] _heightMap = new float[2, 2];

        /// <summary>
        /// This tile's coordinate. Neighbour coordinates are copies of it with an offset; the field
        /// itself is never changed in place.
        /// </summary>
        public BoardAndTerrainCoord _coords;

        public TerrainGenerator(float[,] heightMap, PerlinNoise perlin, BoardAndTerrainCoord coords)
        {
            _perlin    = perlin;
            _heightMap = heightMap;
            _coords    = coords;
        }

        /// <summary>
        /// T supplies the edge effect for this tile, while the neighbours' heights come from their
        /// own terrain info, found through copies of _coords.
        /// </summary>
        public void ZeroAtEdges(MapTerrainInfo T)
        {
            // Fills every cell with noise before the loop, so the edge effect and the stitching
            // read generated values.
            _perlin.Run2D(_heightMap);

            int n, m;
            int s = WorldSpecification.i.BoardLayout.StitchWidth;
            int resolution = WorldSpecification.i.BoardLayout.HeightMapResolution;


                // A single point object is reused and moved to each border cell, so the
                // stitch-zone tests below see the current m and n.
                var p = new TerrainPointNoAltitude(0, 0);

                for (n = 0; n < resolution; n++)
                {
                    for (m = 0; m < resolution; m++)
                    {
                        // The edge effect is applied to every cell, interior ones included, before
                        // the interior check.
                        _heightMap[m, n] = T.ApplyEdgeEffect(_heightMap[m, n], m, n);

                        // Interior cells skip stitching; the bound is inclusive, so the cells at
                        // index s and resolution - s also count as interior.
                        if (n >= s && n <= resolution - s && m >= s && m <= resolution - s) continue;

                        // m is the X index and n is the Y index, matching the [m, n] order of the
                        // array.
                        p.TerrainX = m;
                        p.TerrainY = n;

                        // Unlike the per-point lookup in StaticTerrainAltitude, the slot starts
                        // from the edge-adjusted value already in the array.
                        var stitch = new StitchSlot(_heightMap[m, n], p);


                        //perform stitching for four sides
                        if (p.InStitchZoneEast)
                        {
                            // A fresh copy per side keeps _coords unchanged; TerrainArrayEast plus
                            // one is the tile to the east.
                            BoardAndTerrainCoord tmpCoord = _coords.GetCopy();
                            tmpCoord.TerrainArrayEast++;

                            // A neighbour that fails CheckCoordinates leaves that side unstitched.
                            if (tmpCoord.CheckCoordinates())
                            {
                                stitch.StitchWith(
                                    OtherStitchSlot.Height(tmpCoord.TerrainInfo,
                                        p.GetStitchComposite(CompassPoint.East)), CompassPoint.East);
                            }
                        }

                        if (p.InStitchZoneWest)
                        {
                            BoardAndTerrainCoord tmpCoord = _coords.GetCopy();
                            tmpCoord.TerrainArrayEast--;

                            if (tmpCoord.CheckCoordinates())
                            {
                                stitch.StitchWith(
                                    OtherStitchSlot.Height(tmpCoord.TerrainInfo,
                                        p.GetStitchComposite(CompassPoint.West)), CompassPoint.West);
                            }
                        }

                        if (p.InStitchZoneNorth)
                        {
                            BoardAndTerrainCoord tmpCoord = _coords.GetCopy();
                            tmpCoord.TerrainArrayNorth++;

                            if (tmpCoord.CheckCoordinates())
                            {
                                var pNorth = p.GetStitchComposite(CompassPoint.North);
                                float neighbourHeight = 0;

                                // At a corner, the north tile's height is first combined with the
                                // tile diagonally across, so the value used for the north side
                                // already includes that diagonal tile.
                                if (p.InStitchZoneEast)
                                {
                                    var cornerStitch = new StitchSlot(tmpCoord.TerrainInfo, pNorth);
                                    BoardAndTerrainCoord cornerCoord = tmpCoord.GetCopy();
                                    cornerCoord.TerrainArrayEast++;

                                    if (cornerCoord.CheckCoordinates())
                                    {
                                        cornerStitch.StitchWith(
                                            OtherStitchSlot.Height(cornerCoord.TerrainInfo,
                                                pNorth.GetStitchComposite(CompassPoint.East)), CompassPoint.East);
                                    }

                                    neighbourHeight = cornerStitch.Height;
                                }
                                else if (p.InStitchZoneWest)
                                {
                                    var cornerStitch = new StitchSlot(tmpCoord.TerrainInfo, pNorth);
                                    BoardAndTerrainCoord cornerCoord = tmpCoord.GetCopy();
                                    cornerCoord.TerrainArrayEast--;

                                    if (cornerCoord.CheckCoordinates())
                                    {
                                        cornerStitch.StitchWith(
                                            OtherStitchSlot.Height(cornerCoord.TerrainInfo,
                                                pNorth.GetStitchComposite(CompassPoint.West)), CompassPoint.West);
                                    }

                                    neighbourHeight = cornerStitch.Height;
                                }
                                else
                                {
                                    // Away from the east and west bands, the north tile's height
                                    // at the composite point is taken directly.
                                    neighbourHeight = OtherStitchSlot.Height(tmpCoord.TerrainInfo, pNorth);
                                }

                                stitch.StitchWith(neighbourHeight, CompassPoint.North);
                            }
                        }

                        // Mirrors the north side, one tile south, with TerrainArrayNorth minus
                        // one.
                        if (p.InStitchZoneSouth)
                        {
                            BoardAndTerrainCoord tmpCoord = _coords.GetCopy();
                            tmpCoord.TerrainArrayNorth--;

                            if (tmpCoord.CheckCoordinates())
                            {
                                var pSouth = p.GetStitchComposite(CompassPoint.South);
                                float neighbourHeight = 0;

                                if (p.InStitchZoneEast)
                                {
                                    var cornerStitch = new StitchSlot(tmpCoord.TerrainInfo, pSouth);
                                    BoardAndTerrainCoord cornerCoord = tmpCoord.GetCopy();
                                    cornerCoord.TerrainArrayEast++;

                                    if (cornerCoord.CheckCoordinates())
                                    {
                                        cornerStitch.StitchWith(
                                            OtherStitchSlot.Height(cornerCoord.TerrainInfo,
                                                pSouth.GetStitchComposite(CompassPoint.East)), CompassPoint.East);
                                    }

                                    neighbourHeight = cornerStitch.Height;
                                }
                                else if (p.InStitchZoneWest)
                                {
                                    var cornerStitch = new StitchSlot(tmpCoord.TerrainInfo, pSouth);
                                    BoardAndTerrainCoord cornerCoord = tmpCoord.GetCopy();
                                    cornerCoord.TerrainArrayEast--;

                                    if (cornerCoord.CheckCoordinates())
                                    {
                                        cornerStitch.StitchWith(
                                            OtherStitchSlot.Height(cornerCoord.TerrainInfo,
                                                pSouth.GetStitchComposite(CompassPoint.West)), CompassPoint.West);
                                    }

                                    neighbourHeight = cornerStitch.Height;
                                }
                                else
                                {
                                    neighbourHeight = OtherStitchSlot.Height(tmpCoord.TerrainInfo, pSouth);
                                }

                                stitch.StitchWith(neighbourHeight, CompassPoint.South);
                            }
                        }

                        // The stitched height replaces the cell; interior cells keep their
                        // edge-adjusted value because they skip this step.
                        _heightMap[m, n] = stitch.Height;
                    }
                }
        }
    }
}
