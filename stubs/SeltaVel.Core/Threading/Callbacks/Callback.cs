// Replacement for the framework's Callback (work on an object done later on the main thread), written from its callers and subclasses.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Callbacks
{
	public abstract class Callback<T> : ICallback
	{
		protected T _obj;

		protected Callback(T obj)
		{
			_obj = obj;
		}

		public abstract void Do();

		/// <summary>Queues the work to run on the main thread.</summary>
		public void Enqueue()
		{
			GameEvents.Callbacks.DispatchToMainThread(this);
		}
	}
}
