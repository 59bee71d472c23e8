// Replacement for the framework's PathfindingRequestPool, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Pathfinding.Requests
{
	/// <summary>
	/// The requests waiting for a search, one per asker and first come first served. SelectNew
	/// takes the next one as a copy to work on (CopyOfCurrent); Finished ends that work.
	/// </summary>
	public class PathfindingRequestPool<T> where T : class, IPathfindingRequest
	{
		private readonly List<T> _waiting = new List<T>();

		public T CopyOfCurrent { get; private set; }

		public void Add(T request)
		{
			lock (_waiting)
			{
				int index = _waiting.FindIndex(r => Equals(r.UniqueObject, request.UniqueObject));
				if (index >= 0)
				{
					_waiting[index] = request;
				}
				else
				{
					_waiting.Add(request);
				}
			}
		}

		/// <summary>Takes the next waiting request to work on; false when none is waiting.</summary>
		public bool SelectNew()
		{
			lock (_waiting)
			{
				if (_waiting.Count == 0)
				{
					return false;
				}
				T next = _waiting[0];
				_waiting.RemoveAt(0);
				CopyOfCurrent = (T)next.DeepCopy();
				return true;
			}
		}

		public void Finished()
		{
			CopyOfCurrent = null;
		}

		public void Clear()
		{
			lock (_waiting)
			{
				_waiting.Clear();
			}
			CopyOfCurrent = null;
		}
	}
}
