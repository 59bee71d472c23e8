// Replacement for one phase of the framework's update task pool (the jobs run together at one point of an update), written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Threading.Pools;

namespace SeltaVel.Core.Timing
{
	public class TaskPoolPhase
	{
		readonly List<IThreadTask> _jobs = new List<IThreadTask>();
		readonly object _sync = new object();

		public int Count
		{
			get
			{
				lock (_sync)
				{
					return _jobs.Count;
				}
			}
		}

		public void AddJob<T>(T job) where T : IThreadTask
		{
			lock (_sync)
			{
				if (!_jobs.Contains(job))
				{
					_jobs.Add(job);
				}
			}
		}

		public void RemoveJob<T>(T job) where T : IThreadTask
		{
			lock (_sync)
			{
				_jobs.Remove(job);
			}
		}

		public void Run(ITimeStep dt)
		{
			IThreadTask[] jobs;
			lock (_sync)
			{
				jobs = _jobs.ToArray();
			}
			foreach (IThreadTask job in jobs)
			{
				job.Perform(dt);
			}
		}
	}
}
