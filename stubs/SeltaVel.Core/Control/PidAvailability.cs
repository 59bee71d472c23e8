// Replacement for the framework's PID availability count (how many PID blocks serve a controlled axis), written from its callers.
namespace SeltaVel.Core.Control
{
	public class PidAvailability
	{
		/// <summary>The number of PID blocks serving the axis, raised and lowered as they are added and removed.</summary>
		public int Level { get; set; }

		/// <summary>The level at which the axis counts as served.</summary>
		public int Threshold { get; private set; } = 1;

		/// <summary>True while the level reaches the threshold.</summary>
		public bool Okay => Level >= Threshold;

		public void SetThreshold(int threshold)
		{
			Threshold = threshold;
		}
	}
}
