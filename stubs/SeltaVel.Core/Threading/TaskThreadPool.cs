// Replacement for the framework's TaskThreadPool (starts tasks on the thread pool and waits for them when asked), written from its callers.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace SeltaVel.Core.Threading
{
	public class TaskThreadPool
	{
		readonly Task[] _tasks;

		/// <summary>Starts the task; with completeNow, waits for it before returning.</summary>
		public TaskThreadPool(Task task, bool completeNow = false) : this(new[] { task }, completeNow)
		{
		}

		/// <summary>Starts the tasks; with completeNow, waits for all of them before returning.</summary>
		public TaskThreadPool(IEnumerable<Task> tasks, bool completeNow = false)
		{
			_tasks = tasks.ToArray();
			foreach (Task task in _tasks)
			{
				if (task.Status == TaskStatus.Created)
				{
					task.Start();
				}
			}
			if (completeNow)
			{
				Complete();
			}
		}

		/// <summary>Waits until every task has finished; a task's exception is thrown here. The wait is kept as the main thread's waiting time.</summary>
		public void Complete()
		{
			Stopwatch waiting = Stopwatch.StartNew();
			Task.WaitAll(_tasks);
			SeltaVel.Core.Timing.ManagedThread.SecondsInMainThreadWaiting = waiting.Elapsed.TotalSeconds;
		}
	}
}
