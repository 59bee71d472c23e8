/*
 * Stores saved territory ownership for a planet board as a 2D array of packets indexed [east,
 * north]. Each packet holds a current owner O and a historic owner H. SaveMapBoardSectionOwnership
 * captures ownership from the live world board, and AssignToMapBoardSection writes it back. When
 * the board size differs, AssignToMapBoardSection first resizes the grid by nearest-cell scaling,
 * or fills it as unowned when there is no data. PostLoadInitiate passes the faction specifications
 * to every packet after loading, and DeepCopy sizes its result to the live board.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

using SeltaVel.Core.Id;

using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;

namespace SeltaVel.Ftd.Planets.Instances.Territory
{
    [Serializable]
    public class InstanceTerritory
    {
        /// <summary>
        /// Zero when Info is null, which AssignToMapBoardSection then treats as a size mismatch.
        /// </summary>
        [JsonIgnore]
        public int EastCount => Info != null ? Info.GetLength(0) : 0;
        
        [JsonIgnore]
        public int NorthCount => Info != null ? Info.GetLength(1) : 0;

        public SavedTerritoryPacket[,] Info { get; set; }
        

        public void SaveMapBoardSectionOwnership()
        {
            // Replaces any previous grid with one sized to the live board, then fills every
            // section the layout visits.
            Info = new SavedTerritoryPacket[(WorldSpecification.i.BoardLayout.EastWestBoardSectionCount),
                (WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount)];

            WorldSpecification.i.BoardLayout.AllBoardsFn(t =>
            {
                var newSave = new SavedTerritoryPacket
                {
                    O = t.FactionOwnedBy,
                    H = t.FactionHistoricallyOwnedBy
                };
                Info[t.BoardSectionCoords.BoardEast, t.BoardSectionCoords.BoardNorth] = newSave;
            });
        }

        public void SetAllUnowned(WorldSpecificationBoardLayout board)
        {
            Info = new SavedTerritoryPacket[board.EastWestBoardSectionCount,
                board.NorthSouthBoardSectionCount];
            board.AllBoardsFn(t => Info[t.BoardSectionCoords.BoardEast, t.BoardSectionCoords.BoardNorth] =
                new SavedTerritoryPacket
                {
                    O = ObjectId.NoLinkage,
                    H = ObjectId.NoLinkage
                });
        }

        public void AssignToMapBoardSection(WorldSpecificationBoardLayout boardLayout)
        {
            // Both branches below rebuild Info at the board's own size, so the copy loop that
            // follows always matches the board.
            if (EastCount != boardLayout.EastWestBoardSectionCount ||
                NorthCount != boardLayout.NorthSouthBoardSectionCount)
            {
                
                
                
                if (Info != null)
                {
                    InterpolateOurData(boardLayout.EastWestBoardSectionCount, boardLayout.NorthSouthBoardSectionCount);
                    Core.Logger.AdvLogger.LogWarning("Wrong number of board section ownerships... Interpolating",
                        Core.Logger.LogOptions.All &
                        ~(Core.Logger.LogOptions.NoStackTrace | Core.Logger.LogOptions.BlockFromDiscordBot));
                }
                else
                {
                    SetAllUnowned(boardLayout);
                    Core.Logger.AdvLogger.LogInfo("Setting as unowned as the data did not exist.",
                        Core.Logger.LogOptions.OnlyToFiles);
                }
            }

            // Writes both owners into every board section, replacing whatever ownership the board
            // held before.
            for (var east = 0; east < EastCount; east++)
            {
                for (var north = 0; north < NorthCount; north++)
                {
                    boardLayout.BoardSections[east, north].FactionOwnedBy = Info[east, north].O;
                    boardLayout.BoardSections[east, north].FactionHistoricallyOwnedBy = Info[east, north].H;
                }
            }
            
        }

        public void InterpolateOurData(int newEastSize, int newNorthSize)
        {
            if (Info != null)
            {
                var newInfo = new SavedTerritoryPacket[newEastSize, newNorthSize];
                for (var newEast = 0; newEast < newEastSize; newEast++)
                {
                    for (var newNorth = 0; newNorth < newNorthSize; newNorth++)
                    {
                        // Nearest-cell scaling, rounded down. Growing from 4 to 8 east, new column
                        // 5 reads old column floor(5*4/8) = 2. Shrinking from 8 to 3, new column 2
                        // reads floor(2*8/3) = 5. The result stays below the old count, so the
                        // index stays in range.
                        int oldEast = Mathf.FloorToInt((float) newEast * (float) EastCount / (float) newEastSize),
                            oldNorth = Mathf.FloorToInt((float) newNorth * (float) NorthCount / (float) newNorthSize);

                        // Each cell gets its own packet copy, so several new cells that map to one
                        // old cell do not share a packet.
                        newInfo[newEast, newNorth] = Info[oldEast, oldNorth].DeepCopy();
                    }
                }

                Info = newInfo;
            }
            else
            {
                // With no data to scale, every cell starts unowned for both current and historic
                // owner.
                Info = new SavedTerritoryPacket[newEastSize, newNorthSize];
                for (var newEast = 0; newEast < newEastSize; newEast++)
                {
                    for (var newNorth = 0; newNorth < newNorthSize; newNorth++)
                    {
                        
                        Info[newEast, newNorth] = new SavedTerritoryPacket
                        {
                            O = ObjectId.NoLinkage,
                            H = ObjectId.NoLinkage
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Sized to the current world board rather than to this grid. Cells beyond the overlap are
        /// set unowned when this grid is smaller than the board.
        /// </summary>
        public InstanceTerritory DeepCopy()
        {
            // For example, with a 10 by 10 board and an 8 by 12 grid, the copy is 10 by 10.
            // Columns 8 and 9 are unowned, and rows 10 and 11 of the source are dropped.
            var copy = new InstanceTerritory {Info = new SavedTerritoryPacket[WorldSpecification.i.BoardLayout.EastWestBoardSectionCount, WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount]};

            var easts = Mathf.Min(WorldSpecification.i.BoardLayout.EastWestBoardSectionCount, EastCount);
            var norths = Mathf.Min(WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount, NorthCount);

            for (var east = 0; east < copy.EastCount; east++)
            {
                for (var north = 0; north < copy.NorthCount; north++)
                {
                    copy.Info[east, north] = east < easts && north < norths
                        ? Info[east, north].DeepCopy()
                        : new SavedTerritoryPacket
                        {
                            O = ObjectId.NoLinkage,
                            H = ObjectId.NoLinkage
                        };
                }
            }

            return copy;
        }

        /// <summary>
        /// Every cell must hold a packet, because each one is called in place.
        /// </summary>
        public void PostLoadInitiate(FactionSpecifications factions)
        {
            for (var east = 0; east < EastCount; east++)
            {
                for (var north = 0; north < NorthCount; north++)
                {
                    Info[east, north].PostLoadInitiate(factions);
                }
            }
        }
    }
}
