// Replacement for the framework's Callbacks (hands work to the main thread's queue), written from its callers.
using SeltaVel.Core.Threading.Callbacks;

namespace SeltaVel.Core.Timing
{
	public static class Callbacks
	{
		/// <summary>Seconds the main thread spent running handed-over work in the last run.</summary>
		public static double SecondsInCallbacks => GameEvents.Callbacks.SecondsInCallbacks;

		public static void DispatchToMainThread(ICallback callback)
		{
			GameEvents.Callbacks.DispatchToMainThread(callback);
		}
	}
}
