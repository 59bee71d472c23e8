// Replacement for the framework's DedicatedThread (a background thread of its own that runs its Update over and over until the game quits), written from its subclasses.
using System;
using System.Threading;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading
{
	public abstract class DedicatedThread
	{
		/// <summary>Set to wake the thread; Update waits on it when it has nothing to do.</summary>
		protected readonly AutoResetEvent WaitHandle = new AutoResetEvent(false);

		readonly Thread _thread;
		volatile bool _stop;

		protected DedicatedThread(string name)
		{
			GameEvents.GameQuit.RegWithEvent(TearDown);
			_thread = new Thread(Run) { Name = name, IsBackground = true };
			_thread.Start();
		}

		/// <summary>One round of the thread's work; called again as soon as it returns.</summary>
		protected abstract void Update();

		/// <summary>Stops the thread after the round under way.</summary>
		protected virtual void TearDown()
		{
			GameEvents.GameQuit.UnregWithEvent(TearDown);
			_stop = true;
			WaitHandle.Set();
		}

		void Run()
		{
			while (!_stop)
			{
				try
				{
					Update();
				}
				catch (Exception e)
				{
					AdvLogger.LogException("Exception on the thread " + _thread.Name, e);
				}
			}
		}
	}
}
