/*
 * Holds an empty placeholder class and SimpleScheduler, an IThreadScheduler that runs worker
 * objects on the calling thread instead of spreading them over threads.
 */
using SeltaVel.Core.Threading;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using Frankfort.Threading;
using UnityEngine;

namespace SeltaVel.Ftd.Terrain
{
    public class HeightmapTempStorage
    {
        public HeightmapTempStorage()
        {
        }
    }

    public class SimpleScheduler : IThreadScheduler
    {
        /// <summary>
        /// Runs the workers one at a time in array order on the caller's thread. It fires
        /// onPackageExecuted after each worker and onCompleteCallBack once at the end; maxThreads
        /// and safeMode are never read.
        /// </summary>
        public void StartASyncThreads(IThreadWorkerObject[] workerObjects,
            ThreadPoolSchedulerEvent onCompleteCallBack, ThreadedWorkCompleteEvent onPackageExecuted = null,
            int maxThreads = -1, bool safeMode = true)
        {
            for (var i = 0; i < workerObjects.Length; i++)
            {
                workerObjects[i].ExecuteThreadedWork();
                if (onPackageExecuted != null) onPackageExecuted(workerObjects[i]);
            }

            if (onCompleteCallBack != null) onCompleteCallBack(workerObjects);
        }

        public void Dispose()
        {
        }
    }
}
