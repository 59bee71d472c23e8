// Replacement for the framework's AbstractPooledTask (a pool job that does the same work on each object added to it), written from its callers and subclasses.
using System.Collections.Generic;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
	public abstract class AbstractPooledTask<T> : IThreadTask
	{
		readonly List<T> _objects = new List<T>();
		readonly object _sync = new object();

		/// <summary>Joins the given phase of the pooler; the work runs each time the phase runs.</summary>
		protected AbstractPooledTask(IThreadPooler pooler, int phase)
		{
			pooler.Phases[phase].AddJob(this);
		}

		public int Count
		{
			get
			{
				lock (_sync)
				{
					return _objects.Count;
				}
			}
		}

		public void Add(T obj)
		{
			lock (_sync)
			{
				if (!_objects.Contains(obj))
				{
					_objects.Add(obj);
				}
			}
		}

		public void Remove(T obj)
		{
			lock (_sync)
			{
				_objects.Remove(obj);
			}
		}

		protected abstract void PerformOnObject(ITimeStep dt, T obj);

		protected virtual void OnStart()
		{
		}

		protected virtual void OnFinish()
		{
		}

		public void Perform(ITimeStep dt)
		{
			T[] objects;
			lock (_sync)
			{
				objects = _objects.ToArray();
			}
			OnStart();
			foreach (T obj in objects)
			{
				PerformOnObject(dt, obj);
			}
			OnFinish();
		}
	}
}
