/*
 * Draws coloured border lines on the map between neighbouring board sections that a comparison
 * delegate treats as different. Regenerate walks the whole board grid and asks the three delegates
 * whether to process each section, what colour to use and whether each neighbour differs. It adds
 * one inset line per differing edge to a SymbolDrawer that keeps them between calls. Render
 * rebuilds only while UpToDate is false, so the delegates must be assigned before the first
 * Render.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Types;
using static SeltaVel.Core.UniverseRepresentation.PlanetList;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    public class MapBoarderDrawer
    {
        private SymbolDrawer _symbol;
        /// <summary>
        /// Clear this to make the next Render rebuild the lines, for example after the delegates'
        /// answers change.
        /// </summary>
        public bool UpToDate { get; set; }

        /// <summary>
        /// Distance each line is pulled in from the section edge towards the section centre; the
        /// constructor sets it to 35.
        /// </summary>
        public float Inset;
        public DComparisonFn ComparisonFn { get; set; }
        public DColorFn ColorFn { get; set; }
        public DOkayToProcessFn OkayToProcessFn { get; set; }
        public float Width { get; set; }

        public void Regenerate()
        {
            _symbol.ClearLines();
            // halfSize is the half-size along a border; insetOffset is the inset offset. For a section size of
            // 1000 and Inset 35: halfSize = 500 and insetOffset = 465.
            float halfSize =
                WorldSpecification.i.BoardLayout.BoardSectionSize/2f;
            float insetOffset =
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
                    // Only the current section is filtered, so a rejected neighbour can still get
                    // a border drawn against it from the accepted side.
                    if (!OkayToProcessFn(boardSection))
                        continue;
                    Vector3d sectionCentre =
                        StaticCoordTransforms
                            .BoardSectionToUniversalPosition(boardSection);
                    Color color = ColorFn(boardSection);
                    // East is +x (i+1) and north is +z (j+1), matching the offsets below; a null
                    // neighbour gets no line on that side.
                    MapBoardSection eastNeighbour =
                        StaticWorld.GetBoardSection(i + 1, j);
                    MapBoardSection westNeighbour =
                        StaticWorld.GetBoardSection(i - 1, j);
                    MapBoardSection southNeighbour =
                        StaticWorld.GetBoardSection(i, j - 1);
                    MapBoardSection northNeighbour =
                        StaticWorld.GetBoardSection(i, j + 1);
                    // Both sides of an edge are checked, so when both sections are processed the
                    // edge gets two parallel lines, each inset into its own section and in its own
                    // colour. With a centre x of 0, halfSize 500 and insetOffset 465, the east
                    // line runs from (465, 0, 500) to (465, 0, -500).
                    if (eastNeighbour != null &&
                        !ComparisonFn(eastNeighbour, boardSection))
                    {
                        _symbol.AddLine(sectionCentre + new Vector3(insetOffset, 0, halfSize),
                            sectionCentre + new Vector3(insetOffset, 0, -halfSize), color, Width);
                    }
                    if (westNeighbour != null &&
                        !ComparisonFn(westNeighbour, boardSection))
                    {
                        _symbol.AddLine(sectionCentre + new Vector3(-insetOffset, 0, halfSize),
                            sectionCentre + new Vector3(-insetOffset, 0, -halfSize), color,
                            Width);
                    }
                    if (northNeighbour != null &&
                        !ComparisonFn(northNeighbour, boardSection))
                    {
                        _symbol.AddLine(sectionCentre + new Vector3(-halfSize, 0, insetOffset),
                            sectionCentre + new Vector3(halfSize, 0, insetOffset), color, Width);
                    }
                    if (southNeighbour != null &&
                        !ComparisonFn(southNeighbour, boardSection))
                    {
                        _symbol.AddLine(sectionCentre + new Vector3(-halfSize, 0, -insetOffset),
                            sectionCentre + new Vector3(halfSize, 0, -insetOffset), color, Width);
                    }
                }
                // This is set inside the east-west loop, so with zero columns it stays false and
                // every Render regenerates.
                UpToDate = true;
            }
        }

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

        /// <summary>
        /// True means the two sections count as the same region and no border is drawn; the
        /// neighbour is passed first.
        /// </summary>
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

            Inset = 35;
        }
    }
}
