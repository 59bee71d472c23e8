// Replacement for the framework's TimeAdjuster (how a time step is adjusted for a sector), written from its callers.
namespace SeltaVel.Core.Timing
{
	public class TimeAdjuster
	{
		/// <summary>True when the sector runs on the fixed (physics) step rather than the frame step.</summary>
		public bool Fixed { get; }

		public TimeAdjuster(bool isFixed)
		{
			Fixed = isFixed;
		}
	}
}
