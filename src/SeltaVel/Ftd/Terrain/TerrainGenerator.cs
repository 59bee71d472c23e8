using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Planets.World;

namespace SeltaVel.Ftd.Terrain
{
    /// <summary>
    /// Fills a heightmap for one tile and blends its border cells with neighbouring tiles.
    /// </summary>
    public class TerrainGenerator
    {
        public PerlinNoise _perlin { get; set; } = null;

        private float[,] _heightMap = new float[2, 2];

        public BoardAndTerrainCoord _coords;

        public TerrainGenerator(float[,] heightMap, PerlinNoise perlin, BoardAndTerrainCoord coords)
        {
            _perlin    = perlin;
            _heightMap = heightMap;
            _coords    = coords;
        }

        /// <summary>
        /// Runs the noise into the heightmap, applies the edge effect to every cell, then stitches
        /// only cells within StitchWidth of a border.
        /// </summary>
        public void ZeroAtEdges(MapTerrainInfo T)
        {
            _perlin.Run2D(_heightMap);

            int n, m;
            int s = WorldSpecification.i.BoardLayout.StitchWidth;
            int minus1 = WorldSpecification.i.BoardLayout.HeightMapResolution;


                var p = new TerrainPointNoAltitude(0, 0);

                for (n = 0; n < minus1; n++)
                {
                    for (m = 0; m < minus1; m++)
                    {
                        _heightMap[m, n] = T.ApplyEdgeEffect(_heightMap[m, n], m, n);

                        // Interior cells skip stitching; the bound is inclusive, so the cells at
                        // index s and minus1 - s also count as interior.
                        if (n >= s && n <= minus1 - s && m >= s && m <= minus1 - s) continue;

                        // One point is reused for every cell; only its coordinates change per
                        // iteration.
                        p.TerrainX = m;
                        p.TerrainY = n;

                        // The stitch starts from this tile's already edge-adjusted value, so the
                        // edge effect is applied before blending.
                        var stitch = new StitchSlot(_heightMap[m, n], p);


                        //perform stitching for four sides
                        if (p.InStitchZoneEast)
                        {
                            // GetCopy gives a fresh coordinate per side, so stepping to a
                            // neighbour never moves _coords.
                            BoardAndTerrainCoord tmpCoord = _coords.GetCopy();
                            tmpCoord.TerrainArrayEast++;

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

                        // North and south neighbours are blended with their own east or west
                        // neighbour first so the corner tiles meet smoothly.
                        if (p.InStitchZoneNorth)
                        {
                            BoardAndTerrainCoord tmpCoord = _coords.GetCopy();
                            tmpCoord.TerrainArrayNorth++;

                            if (tmpCoord.CheckCoordinates())
                            {
                                var pNorth = p.GetStitchComposite(CompassPoint.North);
                                float height2 = 0;

                                if (p.InStitchZoneEast)
                                {
                                    var stitch4 = new StitchSlot(tmpCoord.TerrainInfo, pNorth);
                                    BoardAndTerrainCoord tmpCoord2 = tmpCoord.GetCopy();
                                    tmpCoord2.TerrainArrayEast++;

                                    if (tmpCoord2.CheckCoordinates())
                                    {
                                        stitch4.StitchWith(
                                            OtherStitchSlot.Height(tmpCoord2.TerrainInfo,
                                                pNorth.GetStitchComposite(CompassPoint.East)), CompassPoint.East);
                                    }

                                    height2 = stitch4.Height;
                                }
                                else if (p.InStitchZoneWest)
                                {
                                    var stitch4 = new StitchSlot(tmpCoord.TerrainInfo, pNorth);
                                    BoardAndTerrainCoord tmpCoord2 = tmpCoord.GetCopy();
                                    tmpCoord2.TerrainArrayEast--;

                                    if (tmpCoord2.CheckCoordinates())
                                    {
                                        stitch4.StitchWith(
                                            OtherStitchSlot.Height(tmpCoord2.TerrainInfo,
                                                pNorth.GetStitchComposite(CompassPoint.West)), CompassPoint.West);
                                    }

                                    height2 = stitch4.Height;
                                }
                                else
                                {
                                    height2 = OtherStitchSlot.Height(tmpCoord.TerrainInfo, pNorth);
                                }

                                stitch.StitchWith(height2, CompassPoint.North);
                            }
                        }

                        if (p.InStitchZoneSouth)
                        {
                            BoardAndTerrainCoord tmpCoord = _coords.GetCopy();
                            tmpCoord.TerrainArrayNorth--;

                            if (tmpCoord.CheckCoordinates())
                            {
                                var pSouth = p.GetStitchComposite(CompassPoint.South);
                                float height2 = 0;

                                if (p.InStitchZoneEast)
                                {
                                    var stitch4 = new StitchSlot(tmpCoord.TerrainInfo, pSouth);
                                    BoardAndTerrainCoord tmpCoord2 = tmpCoord.GetCopy();
                                    tmpCoord2.TerrainArrayEast++;

                                    if (tmpCoord2.CheckCoordinates())
                                    {
                                        stitch4.StitchWith(
                                            OtherStitchSlot.Height(tmpCoord2.TerrainInfo,
                                                pSouth.GetStitchComposite(CompassPoint.East)), CompassPoint.East);
                                    }

                                    height2 = stitch4.Height;
                                }
                                else if (p.InStitchZoneWest)
                                {
                                    var stitch4 = new StitchSlot(tmpCoord.TerrainInfo, pSouth);
                                    BoardAndTerrainCoord tmpCoord2 = tmpCoord.GetCopy();
                                    tmpCoord2.TerrainArrayEast--;

                                    if (tmpCoord2.CheckCoordinates())
                                    {
                                        stitch4.StitchWith(
                                            OtherStitchSlot.Height(tmpCoord2.TerrainInfo,
                                                pSouth.GetStitchComposite(CompassPoint.West)), CompassPoint.West);
                                    }

                                    height2 = stitch4.Height;
                                }
                                else
                                {
                                    height2 = OtherStitchSlot.Height(tmpCoord.TerrainInfo, pSouth);
                                }

                                stitch.StitchWith(height2, CompassPoint.South);
                            }
                        }

                        // Stitched value overwrites the cell in place.
                        _heightMap[m, n] = stitch.Height;
                    }
                }
        }
    }
}
