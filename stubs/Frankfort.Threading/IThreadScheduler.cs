// Replacement for Frankfort.Threading's IThreadScheduler, written from its callers.
using System;

namespace Frankfort.Threading
{
	/// <summary>
	/// Runs work objects away from the main thread and reports back as each, and then all, are done.
	/// </summary>
	public interface IThreadScheduler : IDisposable
	{
		void StartASyncThreads(IThreadWorkerObject[] workerObjects, ThreadPoolSchedulerEvent onCompleteCallBack, ThreadedWorkCompleteEvent onPackageExecuted = null, int maxThreads = -1, bool safeMode = true);
	}
}
