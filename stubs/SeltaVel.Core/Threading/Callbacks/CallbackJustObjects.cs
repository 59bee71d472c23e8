// Replacement for the framework's CallbackJustObjects (work with two values, done later on the main thread), written from its callers and subclasses.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Callbacks
{
	public abstract class CallbackJustObjects<TValue1, TValue2>
	{
		protected abstract void ApplyTo(TValue1 value1, TValue2 value2);

		/// <summary>Queues ApplyTo with the values to run on the main thread.</summary>
		public void Enqueue(TValue1 value1, TValue2 value2)
		{
			GameEvents.Callbacks.DispatchToMainThread(() => ApplyTo(value1, value2));
		}
	}
}
