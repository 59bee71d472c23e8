// Replacement for the framework's ManagedThread timings (how long the last frame's threaded work took, waited and wasted), written from its callers.
namespace SeltaVel.Core.Timing
{
	public static class ManagedThread
	{
		/// <summary>Seconds the managed threads last spent working.</summary>
		public static double SecondsInThread { get; set; }

		/// <summary>Seconds the main thread last spent waiting for the managed threads.</summary>
		public static double SecondsInMainThreadWaiting { get; set; }

		/// <summary>Seconds the managed threads last spent waiting on work elsewhere.</summary>
		public static double SecondsWastedElsewhere { get; set; }
	}
}
