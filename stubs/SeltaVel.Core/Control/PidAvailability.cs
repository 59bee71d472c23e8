// Replacement for the framework's PID availability count (how many PID blocks serve a controlled axis), written from its callers.
namespace SeltaVel.Core.Control
{
	public class PidAvailability
	{
		/// <summary>The number of PID blocks serving the axis, raised and lowered as they are added and removed.</summary>
		public int Level { get; set; }

		/// <summary>True while at least one PID block serves the axis.</summary>
		public bool Okay => Level > 0;
	}
}
