// Replacement for the framework's CallbackWithObjects (work on an object with two values, done later on the main thread), written from its callers and subclasses.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Callbacks
{
	public abstract class CallbackWithObjects<T, TValue1, TValue2>
	{
		protected T _obj;

		protected CallbackWithObjects(T obj)
		{
			_obj = obj;
		}

		protected abstract void ApplyTo(T obj, TValue1 toApply, TValue2 sync);

		/// <summary>Queues ApplyTo with the values to run on the main thread.</summary>
		public void Enqueue(TValue1 toApply, TValue2 sync)
		{
			T obj = _obj;
			GameEvents.Callbacks.DispatchToMainThread(() => ApplyTo(obj, toApply, sync));
		}
	}
}
