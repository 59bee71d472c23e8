// Replacement for the framework's CallbackWithThreeObjects (work on an object with three values, done later on the main thread), written from its callers and subclasses.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Callbacks
{
	public abstract class CallbackWithThreeObjects<T, TValue1, TValue2, TValue3>
	{
		protected T _obj;

		protected CallbackWithThreeObjects(T obj)
		{
			_obj = obj;
		}

		protected abstract void ApplyTo(T obj, TValue1 value1, TValue2 value2, TValue3 value3);

		/// <summary>Queues ApplyTo with the values to run on the main thread.</summary>
		public void Enqueue(TValue1 value1, TValue2 value2, TValue3 value3)
		{
			T obj = _obj;
			GameEvents.Callbacks.DispatchToMainThread(() => ApplyTo(obj, value1, value2, value3));
		}
	}
}
