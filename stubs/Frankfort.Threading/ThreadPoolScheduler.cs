// Replacement for Frankfort.Threading's ThreadPoolScheduler, written from its callers.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Frankfort.Threading
{
	/// <summary>
	/// Runs work objects on up to maxThreads worker threads (all processors when it is not given).
	/// The callbacks are queued and called on the main thread from Update, one per finished object
	/// and then one when all are done. In safe mode an exception in a work object is written to the error output and
	/// the object counts as finished.
	/// </summary>
	public class ThreadPoolScheduler : MonoBehaviour, IThreadScheduler
	{
		private readonly object _lock = new object();
		private readonly Queue<Action> _mainThreadCallbacks = new Queue<Action>();
		private readonly List<Thread> _threads = new List<Thread>();
		private readonly Queue<IThreadWorkerObject> _pending = new Queue<IThreadWorkerObject>();
		private readonly HashSet<IThreadWorkerObject> _running = new HashSet<IThreadWorkerObject>();
		private bool _disposed;

		public void StartASyncThreads(IThreadWorkerObject[] workerObjects, ThreadPoolSchedulerEvent onCompleteCallBack, ThreadedWorkCompleteEvent onPackageExecuted = null, int maxThreads = -1, bool safeMode = true)
		{
			if (workerObjects == null)
			{
				return;
			}
			int threadCount = maxThreads > 0 ? maxThreads : Environment.ProcessorCount;
			threadCount = Math.Max(1, Math.Min(threadCount, workerObjects.Length));
			int remaining = workerObjects.Length;
			lock (_lock)
			{
				_disposed = false;
				foreach (IThreadWorkerObject workerObject in workerObjects)
				{
					_pending.Enqueue(workerObject);
				}
			}
			if (remaining == 0)
			{
				QueueForMainThread(delegate
				{
					if (onCompleteCallBack != null)
					{
						onCompleteCallBack(workerObjects);
					}
				});
				return;
			}
			for (int i = 0; i < threadCount; i++)
			{
				Thread thread = new Thread(delegate()
				{
					while (true)
					{
						IThreadWorkerObject work;
						lock (_lock)
						{
							if (_disposed || _pending.Count == 0)
							{
								return;
							}
							work = _pending.Dequeue();
							_running.Add(work);
						}
						try
						{
							work.ExecuteThreadedWork();
						}
						catch (Exception e)
						{
							if (!safeMode)
							{
								throw;
							}
							Console.Error.WriteLine(e);
						}
						lock (_lock)
						{
							_running.Remove(work);
						}
						QueueForMainThread(delegate
						{
							if (onPackageExecuted != null)
							{
								onPackageExecuted(work);
							}
						});
						if (Interlocked.Decrement(ref remaining) == 0)
						{
							QueueForMainThread(delegate
							{
								if (onCompleteCallBack != null)
								{
									onCompleteCallBack(workerObjects);
								}
							});
						}
					}
				});
				thread.IsBackground = true;
				thread.Name = "ThreadPoolScheduler worker";
				lock (_lock)
				{
					_threads.Add(thread);
				}
				thread.Start();
			}
		}

		public void Update()
		{
			while (true)
			{
				Action callback;
				lock (_lock)
				{
					if (_mainThreadCallbacks.Count == 0)
					{
						return;
					}
					callback = _mainThreadCallbacks.Dequeue();
				}
				callback();
			}
		}

		public void Dispose()
		{
			List<IThreadWorkerObject> toAbort;
			List<Thread> threads;
			lock (_lock)
			{
				_disposed = true;
				toAbort = new List<IThreadWorkerObject>(_running);
				toAbort.AddRange(_pending);
				_pending.Clear();
				_mainThreadCallbacks.Clear();
				threads = new List<Thread>(_threads);
				_threads.Clear();
			}
			foreach (IThreadWorkerObject workerObject in toAbort)
			{
				workerObject.AbortThreadedWork();
			}
			foreach (Thread thread in threads)
			{
				thread.Join();
			}
		}

		private void OnDestroy()
		{
			Dispose();
		}

		private void QueueForMainThread(Action callback)
		{
			lock (_lock)
			{
				if (!_disposed)
				{
					_mainThreadCallbacks.Enqueue(callback);
				}
			}
		}
	}
}
