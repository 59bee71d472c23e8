/*
 * Batches terrain tile generations into worker threads. DoTask_Generate validates a tile, then
 * either reuses a pooled terrain parent that already holds matching map info or claims a free one.
 * For a claimed parent, it starts generation and queues a worker. RunGeneration hands the whole
 * queue to the scheduler from the main thread. Finished workers apply their package in the
 * per-worker callback, or else in the batch callback; the OutputApplied flag stops a package from
 * being applied twice. The batch callback marks the job Done.
 */
using System.Collections.Generic;
using Frankfort.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;
using System.Linq;

namespace SeltaVel.Ftd.Terrain
{
    public class ThreadedJob
    {
        readonly IThreadScheduler _myThreadScheduler;

        /// <summary>
        /// Counts queued workers; TerrainJobHandler.CloseThreadedJob runs generation only when this
        /// is above zero.
        /// </summary>
        public int TasksToDo => _workersGeneration.Count;

        public TerrainThreadState State { get; private set; } = TerrainThreadState.NotStarted;

        readonly List<IThreadWorkerObject> _workersGeneration = new List<IThreadWorkerObject>();

        bool logging = false;

        public ThreadedJob(IThreadScheduler scheduler)
        {
            _myThreadScheduler = scheduler;
        }

        public bool HasAScheduler => _myThreadScheduler != null;

        /// <summary>
        /// The scheduler is started inside a main-thread dispatch, so State becomes Generation and
        /// Accepted is returned before any worker thread may have begun.
        /// </summary>
        public Status RunGeneration()
        {
            if (_workersGeneration.Count > 0)
            {
                State = TerrainThreadState.Generation;

                GameEvents.Callbacks.DispatchToMainThread(() =>
                {
                    _myThreadScheduler.StartASyncThreads(_workersGeneration.ToArray(),
                                                        OnThreadWorkComplete_Generation,
                                                        OnWorkerObjectDone_Generation);
                });


                return Status.Accepted;
            }

            // An empty queue finishes at once, which lets TerrainJobHandler.CanJobBeAdded release
            // this job.
            State = TerrainThreadState.Done;
            return Status.NothingToRun;
        }

        public bool DoTask_Generate(TerrainInfo TI)
        {
            if (!TI.BoardTerrainCoord.IsValid)
            {
                AdvLogger.LogWarning("Terrain Parent, which you are trying to generate a terrain for, is not valid.", LogOptions.StackTrace);
                return false;
            }

            MapTerrainInfo MTI = TI.BoardTerrainCoord.TerrainInfo;

            // A tile already latched to a terrain parent needs no new generation.
            if (MTI.TerrainParentLatch.IsLatched)
            {
                AdvLogger.LogInfo("Board section already here!", LogOptions.StackTrace);
                return false;
            }

            TerrainPool TP = TerrainJobHandler.Instance.terrainPool;
            TerrainParent TGP = TP.Get(TI.BoardTerrainCoord);

            // A pooled parent for this coordinate whose latched map info still compares equal is
            // latched back to the tile instead of being regenerated; returning false means no
            // worker was queued.
            if (TGP!=null && TGP.MapInfoLatch.IsLatched && TGP.MapInfoLatch.Them.CompareVariablesTo(TI.BoardTerrainCoord.TerrainInfo))
            {
                TI.BoardTerrainCoord.TerrainInfo.TerrainParentLatch.LatchToThis(TGP);
                if (logging) AdvLogger.LogInfo("DoTask_Generate return as it exists already: " + TI.GetCoordString(), LogOptions.StackTrace);
                return false;
            }
            else
            {
                TGP = TP.GetAvailable();
            }

            // With no free parent the tile is skipped and an error is logged.
            if (TGP == null)
            {
                AdvLogger.LogError("Did not get a terrain parent as the store is full and none could be returned.", LogOptions.CommonErrors);
                return false;
            }
            
            

            TGP.KickOffGeneration(MTI);

            // The package is built from the map info held by the parent's latch after kick-off.
            MapTerrainInfo V = TGP.MapInfoLatch.Them;

            TerrainGenerationPackage TGV = new TerrainGenerationPackage(V.Generator, TGP, V);

            TerrainGenThread TGT = new TerrainGenThread(TGV);

            _workersGeneration.Add(TGT);

            return true;
        }

        private void OnThreadWorkComplete_Generation(IThreadWorkerObject[] finishedObjs)
        {
            foreach (var t in finishedObjs)
            {
                TerrainGenThread tg = (TerrainGenThread)t;

                if (!tg.OutputApplied)
                {
                    tg.OutputApplied = true;
                    tg.Package.Apply();

                    if (logging) AdvLogger.LogInfo("Generation applied here", LogOptions.StackTrace);
                }
            }

            if (logging) AdvLogger.LogInfo("Done all generations (" + finishedObjs.Length + ")", LogOptions.StackTrace);
            State = TerrainThreadState.Done;
        }

        private void OnWorkerObjectDone_Generation(IThreadWorkerObject finishedObj)
        {
            TerrainGenThread tg = (TerrainGenThread)finishedObj;

            if (!tg.OutputApplied)
            {
                tg.OutputApplied = true;
                tg.Package.Apply();
                // The package is released after it is applied. The batch callback checks
                // OutputApplied first, so it never reads the null package.
                tg.Package = null;
            }
        }
    }
}
