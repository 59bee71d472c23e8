// Replacement for the framework's UiCache, written from its callers.
namespace SeltaVel.Core.Widgets
{
	/// <summary>
	/// Holds a value chosen during GUI passes steady for a whole frame: GUI passes Reset and then set it with
	/// NowThis, and CacheInUpdate (once a frame) makes the last choice Current.
	/// </summary>
	public class UiCache<T>
	{
		T _pending;

		/// <summary>The value chosen in the last frame that was cached.</summary>
		public T Current { get; private set; }

		/// <summary>Forgets the choice of the pass in progress; Current is kept.</summary>
		public void Reset()
		{
			_pending = default(T);
		}

		public void NowThis(T value)
		{
			_pending = value;
		}

		public void CacheInUpdate()
		{
			Current = _pending;
		}
	}
}
