/*
 * Queues terrain tile generation around the camera or around a given universal position. The
 * position is converted to a world terrain cell, and squares of growing radius around that cell
 * are walked inside one threaded job, opened and closed on TerrainJobHandler. Each valid cell that
 * the NeededCheck accepts gets a generation task if its tile has no latched TerrainParent. Cells
 * whose parent is latched have that parent registered as desired.
 */
using System;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Ftd.Game.Progression;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ui.Consoles;
using Frankfort.Threading;
using UnityEngine;

namespace SeltaVel.Ftd.Terrain
{
    public static class TerrainGenerationEntryPoint
    {
        /// <summary>
        /// Does nothing when there is no camera manager or when its position has no frame;
        /// otherwise it covers radius 3.
        /// </summary>
        public static void PlaceTerrainAroundCamera(NeededCheck needed)
        {
            var singleton = CameraManager.GetSingleton();
            if (singleton != null)
            {
                var frame = singleton.GlobalPosition?.GetFrame();
                if (frame != null)
                {
                    var position = frame.FramePositionToUniversalPosition(singleton.SafePosition);
                    PlaceTerrainAroundPosition(position, 3, needed);
                }
            }
        }

        /// <summary>
        /// Returns at once in adventure instances and when the handler will not accept a new job.
        /// Radii 0 up to extent are walked, capped at 3. Each square includes the inner ones, so
        /// extent 3 checks 1 + 9 + 25 + 49 = 84 cells.
        /// </summary>
        public static void PlaceTerrainAroundPosition(Vector3d universePosition, int extent, NeededCheck needed)
        {
            if (InstanceSpecification.i.Header.Type == InstanceType.Adventure) return;
            if (TerrainJobHandler.Instance.CanJobBeAdded())
            {
                var job = TerrainJobHandler.Instance.OpenThreadedJob();
                var worldTerrainCoord = StaticCoordTransforms.UniversalPositionToTerrainCoord(universePosition);
                SpawnAroundHere(worldTerrainCoord, 0, job, needed);
                if (extent >= 1)
                {
                    SpawnAroundHere(worldTerrainCoord, 1, job, needed);
                    if (extent >= 2)
                    {
                        SpawnAroundHere(worldTerrainCoord, 2, job, needed);
                        if (extent >= 3)
                        {
                            SpawnAroundHere(worldTerrainCoord, 3, job, needed);
                        }
                    }
                }

                TerrainJobHandler.Instance.CloseThreadedJob();
            }
        }

        /// <summary>
        /// Cells whose board coordinate is not valid are skipped before the NeededCheck sees them.
        /// The latch is checked again after generation is queued, so a parent that is latched by
        /// then is also registered as desired in this same pass.
        /// </summary>
        private static void SpawnAroundHere(WorldTerrainCoord centralTerrainCoords, int radius, ThreadedJob theJob,
            NeededCheck needed)
        {
            for (var i = centralTerrainCoords.EastWest - radius; i <= centralTerrainCoords.EastWest + radius; i++)
            {
                for (var j = centralTerrainCoords.NorthSouth - radius; j <= centralTerrainCoords.NorthSouth + radius; j++)
                {
                    var boardAndTerrainCoord = new WorldTerrainCoord(i, j).ToBoardAndTerrain();
                    if (boardAndTerrainCoord.IsValid)
                    {
                        if (needed.Record(i, j))
                        {
                            if (!boardAndTerrainCoord.TerrainInfo.TerrainParentLatch.IsLatched)
                            {
                                var terrainCreationPackage = new TerrainInfo(boardAndTerrainCoord,
                                    boardAndTerrainCoord.TerrainInfo.Biome);
                                theJob.DoTask_Generate(terrainCreationPackage);
                            }

                            if (boardAndTerrainCoord.TerrainInfo.TerrainParentLatch.IsLatched)
                                boardAndTerrainCoord.TerrainInfo.TerrainParentLatch.Them.RegisterAsDesired();
                        }
                    }
                }
            }
        }
    }
}
