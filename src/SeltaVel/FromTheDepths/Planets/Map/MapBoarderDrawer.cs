using SeltaVel.Core.Drawing;
using SeltaVel.Core.Types;
using static SeltaVel.Core.UniverseRepresentation.PlanetList;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    /// <summary>
    /// Draws border lines along the edges where neighbouring board sections differ according to
    /// ComparisonFn; the result is cached until UpToDate is cleared.
    /// </summary>
    public class MapBoarderDrawer
    {
        private SymbolDrawer _symbol;
        public bool UpToDate { get; set; }

        /// <summary>
        /// Pulls each border in from the section edge towards the centre, so two adjacent sections
        /// draw separate parallel lines rather than one overlapping line.
        /// </summary>
        public float Inset;
        public DComparisonFn ComparisonFn { get; set; }
        public DColorFn ColorFn { get; set; }
        public DOkayToProcessFn OkayToProcessFn { get; set; }
        public float Width { get; set; }

        /// <summary>
        /// Requires ComparisonFn, ColorFn and OkayToProcessFn to be set before the first Render,
        /// because they are called without null checks.
        /// </summary>
        public void Regenerate()
        {
            _symbol.ClearLines();
            // num is the half-size along a border; num2 is the inset offset. For a section size of
            // 1000 and Inset 35: num = 500 and num2 = 465.
            float num =
                WorldSpecification.i.BoardLayout.BoardSectionSize/2f;
            float num2 =
                WorldSpecification.i.BoardLayout.BoardSectionSize/2f - Inset;
            for (var i = 0;
                i < WorldSpecification.i.BoardLayout.EastWestBoardSectionCount;
                i++)
            {
                for (var j = 0;
                j <
                    WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount;
                j++)
                {
                    MapBoardSection boardSection =
                        StaticWorld.GetBoardSection(i, j);
                    if (!OkayToProcessFn(boardSection))
                        continue;
                    Vector3d vector3d =
                        StaticCoordTransforms
                            .BoardSectionToUniversalPosition(boardSection);
                    Color color = ColorFn(boardSection);
                    // Neighbours off the board edge are taken as null here and get no line, so the
                    // outer map edge stays unbordered.
                    MapBoardSection boardSection2 =
                        StaticWorld.GetBoardSection(i + 1, j);
                    MapBoardSection boardSection3 =
                        StaticWorld.GetBoardSection(i - 1, j);
                    MapBoardSection boardSection4 =
                        StaticWorld.GetBoardSection(i, j - 1);
                    MapBoardSection boardSection5 =
                        StaticWorld.GetBoardSection(i, j + 1);
                    // Each line is drawn in this section's own colour, on this section's side of
                    // the shared edge.
                    if (boardSection2 != null &&
                        !ComparisonFn(boardSection2, boardSection))
                    {
                        _symbol.AddLine(vector3d + new Vector3(num2, 0, num),
                            vector3d + new Vector3(num2, 0, -num), color, Width);
                    }
                    if (boardSection3 != null &&
                        !ComparisonFn(boardSection3, boardSection))
                    {
                        _symbol.AddLine(vector3d + new Vector3(-num2, 0, num),
                            vector3d + new Vector3(-num2, 0, -num), color,
                            Width);
                    }
                    if (boardSection5 != null &&
                        !ComparisonFn(boardSection5, boardSection))
                    {
                        _symbol.AddLine(vector3d + new Vector3(-num, 0, num2),
                            vector3d + new Vector3(num, 0, num2), color, Width);
                    }
                    if (boardSection4 != null &&
                        !ComparisonFn(boardSection4, boardSection))
                    {
                        _symbol.AddLine(vector3d + new Vector3(-num, 0, -num2),
                            vector3d + new Vector3(num, 0, -num2), color, Width);
                    }
                }
                UpToDate = true;
            }
        }

        /// <summary>
        /// Regenerates only when the cache is stale; otherwise it re-renders the stored lines.
        /// </summary>
        public void Render()
        {
            if (!UpToDate)
            {
                Regenerate();
            }
            _symbol.Render();
        }

        public void NotInUse()
        {
            _symbol.NotInUse();
        }

        public delegate bool DComparisonFn(MapBoardSection MBS1,
            MapBoardSection MBS2);

        public delegate Color DColorFn(MapBoardSection MBS);

        public delegate bool DOkayToProcessFn(MapBoardSection MBS);

        public MapBoarderDrawer()
        {
            _symbol = new SymbolDrawer(
                MainFrame.UniversalPositionToFramePosition,
                MapToWorld.GameToGameOnMap,
                MapToWorld.ScaleGameToGameOnMap
            );

            // Default inset in the same units as BoardSectionSize.
            Inset = 35;
        }
    }
}
