// Replacement for the framework's SecondThread (work done off the main thread, its result handed back to the main thread), written from its callers.
using System;
using System.Threading.Tasks;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading
{
	public class SecondThread
	{
		public static SecondThread Instance { get; } = new SecondThread();

		/// <summary>Runs the work on another thread, then the continuation with its result on the main thread.</summary>
		public void SecondThreadThenDispatch<T>(Func<T> work, Action<T> thenOnMainThread)
		{
			Task.Run(() =>
			{
				T result;
				try
				{
					result = work();
				}
				catch (Exception e)
				{
					AdvLogger.LogException("Exception on the second thread", e);
					return;
				}
				GameEvents.Callbacks.DispatchToMainThread(() => thenOnMainThread(result));
			});
		}
	}
}
