// Replacement for the framework's CallbackWithObject (work on an object with one value, done later on the main thread), written from its callers and subclasses.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Callbacks
{
	public abstract class CallbackWithObject<T, TValue>
	{
		protected T _obj;

		protected CallbackWithObject(T obj)
		{
			_obj = obj;
		}

		protected abstract void ApplyTo(T obj, TValue toApply);

		/// <summary>Queues ApplyTo with the value to run on the main thread.</summary>
		public void Enqueue(TValue toApply)
		{
			T obj = _obj;
			GameEvents.Callbacks.DispatchToMainThread(() => ApplyTo(obj, toApply));
		}
	}
}
