/*
 * Works out which teams neighbour each other from board section ownership. Update first
 * flood-fills from each team's primary HQ across orthogonally adjacent sections that team owns, so
 * only sections linked to the HQ count. Then, from each team's linked sections, it searches
 * outward through unlinked sections, up to MaxNeutralSectionsCrossed of them. Every other team it
 * reaches is recorded as a neighbour in the base class's set, which CanAddToAlliance then reads.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public class CanBattleFromBoardSections : CanBattleInductive
    {
        private int _width;
        private int _height;

        /// <summary>
        /// Rebuilds the neighbour set from scratch. The grid's first dimension is taken as width
        /// (x) and the second as height (y).
        /// </summary>
        public void Update(List<Team> teams, Func<Team, Vector2i> getPrimaryHq, Team[,] boardSectionOwners)
        {
            this.ClearNeighbours();

            this._width = boardSectionOwners.GetLength(0);
            this._height = boardSectionOwners.GetLength(1);

            // Cells stay null unless reached from some team's HQ, so owned sections cut off from
            // their HQ count as neutral.
            Team[,] connectedSections = new Team[this._width, this._height];

            this.FillConnectedSections(teams, getPrimaryHq, boardSectionOwners, connectedSections);
            this.FindNeighbours(teams, boardSectionOwners, connectedSections);
        }

        private void FillConnectedSections(List<Team> teams, Func<Team, Vector2i> getPrimaryHq, Team[,] boardSectionOwners, Team[,] connectedSections)
        {
            foreach (Team team in teams)
            {
                var hq = getPrimaryHq.Invoke(team);
                this.FillConnectedSections(team, hq, boardSectionOwners, connectedSections);
            }
        }

        /// <summary>
        /// Breadth-first fill from the HQ. The HQ cell is always marked for the team, and each cell
        /// is marked when it is dequeued.
        /// </summary>
        private void FillConnectedSections(Team team, Vector2i hq, Team[,] boardSectionOwners, Team[,] connectedSections)
        {
            Queue<Vector2i> toSearch = new Queue<Vector2i>();

            toSearch.Enqueue(hq);

            while (toSearch.Count > 0)
            {
                Vector2i current = toSearch.Dequeue();
                connectedSections[current.x, current.y] = team;

                foreach (Vector2i d in Directions)
                {
                    Vector2i dir = current + d;

                    if (!this.InRange(dir))
                        continue;

                    // Reference comparison: only sections owned by this exact Team object are
                    // followed.
                    if (!ReferenceEquals(boardSectionOwners[dir.x, dir.y], team))
                        continue;

                    if (connectedSections[dir.x, dir.y] != null)
                        continue;

                    toSearch.Enqueue(dir);
                }
            }
        }

        private void FindNeighbours(List<Team> teams, Team[,] boardSectionOwners, Team[,] connectedSections)
        {
            foreach (Team team in teams)
            {
                this.FindNeighbours(team,boardSectionOwners, connectedSections);
            }
        }

        private struct Node
        {
            public Vector2i Pos;
            public int NeutralsCrossed;
        }

        /// <summary>
        /// Multi-source breadth-first search from every cell linked to the team. values holds the
        /// fewest neutral cells crossed to reach each cell.
        /// </summary>
        private void FindNeighbours(Team team, Team[,] boardSectionOwners, Team[,] connectedSections)
        {
            Queue<Node> toSearch = new Queue<Node>();
            int[,] values = new int[this._width, this._height];

            for (int i = 0; i < this._width; i++)
            {
                for (int j = 0; j < this._height; j++)
                {
                    if (ReferenceEquals(connectedSections[i, j], team))
                    {
                        values[i, j] = 0;
                        toSearch.Enqueue(new Node {Pos = new Vector2i(i, j), NeutralsCrossed = 0});
                    }
                    else
                    {
                        values[i, j] = int.MaxValue;
                    }
                }
            }

            while (toSearch.Count > 0)
            {
                Node node = toSearch.Dequeue();
                Vector2i current = node.Pos;
                values[current.x, current.y] = node.NeutralsCrossed;

                foreach (Vector2i d in Directions)
                {
                    Vector2i dir = current + d;

                    if (!this.InRange(dir))
                        continue;

                    Team ownerOfDir = connectedSections[dir.x, dir.y];
                    
                    if (ownerOfDir == null)
                    {
                        // Example with the default of 2: team cells at x=0 and neutral cells at
                        // x=1 and x=2 give crossings of 1 and 2, and from x=2 a team at x=3 is
                        // still found. With three neutral cells, the third is never queued,
                        // because 2 < 2 fails.
                        if (node.NeutralsCrossed < this.MaxNeutralSectionsCrossed)
                        {
                            // A neutral cell is queued again only when it can be reached with
                            // fewer crossings, which bounds the search.
                            if (values[dir.x, dir.y] > node.NeutralsCrossed + 1)
                            {
                                toSearch.Enqueue(new Node {Pos = dir, NeutralsCrossed = node.NeutralsCrossed + 1});
                            }
                        }
                    }
                    else if(!ReferenceEquals(ownerOfDir,team))
                    {
                        // Any cell linked to a different team makes that team a neighbour, whether
                        // it is adjacent or reached across neutrals, and the search does not pass
                        // through it.
                        this.AddNeighbours(team, ownerOfDir);
                    }
                }
            }
        }

        private bool InRange(Vector2i pos)
        {
            return pos.x >= 0 && pos.y >= 0 && pos.x < this._width && pos.y < this._height;
        }

        /// <summary>
        /// Four orthogonal steps, so diagonal sections never count as adjacent.
        /// </summary>
        private static readonly Vector2i[] Directions =
        {
            Vector2i.right,
            -Vector2i.right,
            Vector2i.up,
            -Vector2i.up
        };

        /// <summary>
        /// Public and read during each search, so a change takes effect from the next Update.
        /// </summary>
        public int MaxNeutralSectionsCrossed = 2;
    }
}
