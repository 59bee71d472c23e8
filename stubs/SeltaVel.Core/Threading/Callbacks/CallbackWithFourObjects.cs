// Replacement for the framework's CallbackWithFourObjects (work on an object with four values, done later on the main thread), written from its callers and subclasses.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Callbacks
{
	public abstract class CallbackWithFourObjects<T, TValue1, TValue2, TValue3, TValue4>
	{
		protected T _obj;

		protected CallbackWithFourObjects(T obj)
		{
			_obj = obj;
		}

		protected abstract void ApplyTo(T obj, TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4);

		/// <summary>Queues ApplyTo with the values to run on the main thread.</summary>
		public void Enqueue(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4)
		{
			T obj = _obj;
			GameEvents.Callbacks.DispatchToMainThread(() => ApplyTo(obj, value1, value2, value3, value4));
		}
	}
}
