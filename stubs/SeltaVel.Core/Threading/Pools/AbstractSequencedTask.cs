// Replacement for the framework's AbstractSequencedTask (a pool task that runs one step on each of its objects in turn), written from its callers and subclasses.
using System.Collections.Generic;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
	public abstract class AbstractSequencedTask<T> : IThreadTask where T : class
	{
		readonly List<T> _objects = new List<T>();

		/// <summary>The step run on one object.</summary>
		protected abstract void PerformOnObject(ITimeStep dt, T obj);

		public void Add(T obj)
		{
			lock (_objects)
			{
				if (!_objects.Contains(obj))
				{
					_objects.Add(obj);
				}
			}
		}

		public void Remove(T obj)
		{
			lock (_objects)
			{
				_objects.Remove(obj);
			}
		}

		public int Count
		{
			get
			{
				lock (_objects)
				{
					return _objects.Count;
				}
			}
		}

		/// <summary>The objects as they are now; objects added or removed during a run take effect on the next one.</summary>
		protected T[] Snapshot()
		{
			lock (_objects)
			{
				return _objects.ToArray();
			}
		}

		/// <summary>Runs the step on each object, one after another, in the order they were added.</summary>
		public virtual void Perform(ITimeStep dt)
		{
			foreach (T obj in Snapshot())
			{
				PerformOnObject(dt, obj);
			}
		}
	}
}
