// Replacement for the framework's SimpleThreadedAccumulator, written from its callers.
namespace SeltaVel.Core.Threading
{
	/// <summary>
	/// Sums what other threads add during a pass: Start clears the running sum, Done publishes it as ToUse,
	/// which keeps the last finished sum while the next one is gathered.
	/// </summary>
	public class SimpleThreadedAccumulator
	{
		/// <summary>The running sum of the current pass.</summary>
		public float InThreadCounter;

		/// <summary>The sum of the last finished pass.</summary>
		public float ToUse { get; private set; }

		public void Start()
		{
			InThreadCounter = 0f;
		}

		public void Done()
		{
			ToUse = InThreadCounter;
		}
	}
}
