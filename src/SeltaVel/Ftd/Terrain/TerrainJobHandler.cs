using Frankfort.Threading;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets;
using UnityEngine;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Core.UniverseRepresentation;

namespace SeltaVel.Ftd.Terrain
{
    /// <summary>
    /// A new centralised store of all jobs given to the threaded terrain manager.
    /// </summary>
    public class TerrainJobHandler
    {
        private static TerrainJobHandler _instance = null;

        /// <summary>
        /// Lazily created singleton; the first access constructs the scheduler and registers the
        /// quit handler.
        /// </summary>
        public static TerrainJobHandler Instance => _instance ?? (_instance = new TerrainJobHandler());

        private IThreadScheduler myThreadScheduler = null;

        public TerrainPool terrainPool = new TerrainPool();

        private TerrainJobHandler()
        {
            if (myThreadScheduler == null)
            {
                // No scheduler is made under unit tests, so jobs opened then have none.
                if (!Constants.Get.IsUnitTesting)
                    MakeScheduler();
            }

            GameEvents.GameQuit.RegWithEvent(Quit, false);
        }

        private void MakeScheduler()
        {
            var gameObject = new GameObject();
            myThreadScheduler = gameObject.AddComponent<ThreadPoolScheduler>();
        }


        private void Quit()
        {
            myThreadScheduler.Dispose();
        }


        /// <summary>
        /// Kills all running jobs and resets completeness indicators.
        /// </summary>
        public void Reset()
        {
            AdvLogger.LogEvent("Terrain Master reset");
            terrainPool.Reset();

            //terrain now belongs to boards, so just call this on the boards store
            Planet.i.World.BoardLayout.AllBoardsFn((t) => t.ClearInPlay());
        }

        /// <summary>
        /// A finished job, or one without a scheduler, is dropped so a new one can be opened; a
        /// running job blocks new ones.
        /// </summary>
        public bool CanJobBeAdded()
        {
            if (ThreadedJob == null)
                return true;

            if (ThreadedJob.State == TerrainThreadState.Done || !ThreadedJob.HasAScheduler)
            {
                ThreadedJob = null;
                return true;
            }

            return false;
        }

        public ThreadedJob ThreadedJob { get; private set; } = null;

        /// <summary>Opens a threaded job allowing multiple tasks to be added together</summary>
        public ThreadedJob OpenThreadedJob()
        {
            ThreadedJob = new ThreadedJob(myThreadScheduler);
            return ThreadedJob;
        }

        /// <summary>Cancels the process of threading and converts it to the normal.</summary>
        public Status CloseThreadedJob()
        {
            // Starts queued work and keeps the job, so CanJobBeAdded stays false until it
            // finishes; an empty job is discarded at once.
            if (ThreadedJob.TasksToDo > 0)
            {
                return ThreadedJob.RunGeneration();
            }

            ThreadedJob = null;
            return Status.NothingToRun;
        }
    }
}
