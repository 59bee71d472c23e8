/*
 * Runs queued work on one background loop and hands results back on the main thread.
 * StartASyncThreads queues one job per worker and, when a completion callback is given, one final
 * job. The single loop takes jobs in order, so the final job runs after every worker job. Each job
 * posts its callback to a queue that MainThreadWork empties on each UpdateEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SeltaVel.Core.Timing;
using Frankfort.Threading;

namespace SeltaVel.Ftd.Terrain;

public class ThreadedScheduler : IThreadScheduler
{
	private Action workLoop;

	private IAsyncResult asr;

	public void StartASyncThreads(IThreadWorkerObject[] workerObjects, ThreadPoolSchedulerEvent onCompleteCallBack, ThreadedWorkCompleteEvent onPackageExecuted = null, int maxThreads = -1, bool safeMode = true)
	{
		for (int i = 0; i < workerObjects.Length; i++)
		{
			IThreadWorkerObject workObject = workerObjects[i];
			EnqueueTask(delegate
			{
				workObject.ExecuteThreadedWork();
				DispatchToMainThread(delegate
				{
					onPackageExecuted?.Invoke(workObject);
				});
			});
		}
		if (onCompleteCallBack != null)
		{
			EnqueueTask(delegate
			{
				DispatchToMainThread(delegate
				{
					onCompleteCallBack(workerObjects);
				});
			});
		}
	}

	private EventWaitHandle _wh = new AutoResetEvent(initialState: false);

	private readonly object _locker = new object();

	private Queue<Action> _tasks = new Queue<Action>();

	private Queue<Action> _mainThreadCallbacks = new Queue<Action>();

	public ThreadedScheduler()
	{
		workLoop = Work;
		asr = workLoop.BeginInvoke(null, null);
		GameEvents.UpdateEvent.RegWithEvent(MainThreadWork);
	}

	public void EnqueueTask(Action task)
	{
		lock (_locker)
		{
			_tasks.Enqueue(task);
		}
		_wh.Set();
	}

	public void DispatchToMainThread(Action a)
	{
		lock (_locker)
		{
			_mainThreadCallbacks.Enqueue(a);
		}
	}

	public void Dispose()
	{
		// A null task is the stop signal for Work. Pending callbacks are run, the loop is awaited,
		// and then callbacks are run again to catch any posted by the last tasks.
		EnqueueTask(null);
		MainThreadWork(new TimeStep(0f));
		workLoop.EndInvoke(asr);
		_wh.Close();
		MainThreadWork(new TimeStep(0f));
		GameEvents.UpdateEvent.UnregWithEvent(MainThreadWork);
	}

	private void Work()
	{
		while (true)
		{
			Action action = null;
			lock (_locker)
			{
				if (_tasks.Count > 0)
				{
					action = _tasks.Dequeue();
					if (action == null)
					{
						break;
					}
				}
			}
			if (action != null)
			{
				action();
			}
			else
			{
				// An empty queue parks the loop until EnqueueTask sets the event. An
				// AutoResetEvent stays set if Set came first, so no wakeup is lost.
				_wh.WaitOne();
			}
		}
	}

	private void MainThreadWork(ITimeStep dt)
	{
		while (_mainThreadCallbacks.Count > 0)
		{
			lock (_locker)
			{
				_mainThreadCallbacks.Dequeue()();
			}
		}
	}
}
