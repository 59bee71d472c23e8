// Replacement for the framework's queue of work handed from other threads to the main thread, written from its callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SeltaVel.Core.Threading.Callbacks;

namespace SeltaVel.Core.Timing
{
	public class MainThreadCallbacks
	{
		readonly Queue<Action> _queue = new Queue<Action>();
		readonly object _sync = new object();

		public void DispatchToMainThread(ICallback callback)
		{
			DispatchToMainThread(callback.Do);
		}

		public void DispatchToMainThread(Action action)
		{
			lock (_sync)
			{
				_queue.Enqueue(action);
			}
		}

		/// <summary>Seconds spent in the last RunMainThreadCallbacks.</summary>
		public double SecondsInCallbacks { get; private set; }

		/// <summary>Runs everything queued so far, in the order it was queued.</summary>
		public void RunMainThreadCallbacks()
		{
			Stopwatch watch = Stopwatch.StartNew();
			try
			{
				while (true)
				{
					Action action;
					lock (_sync)
					{
						if (_queue.Count == 0)
						{
							return;
						}
						action = _queue.Dequeue();
					}
					action();
				}
			}
			finally
			{
				SecondsInCallbacks = watch.Elapsed.TotalSeconds;
			}
		}
	}
}
