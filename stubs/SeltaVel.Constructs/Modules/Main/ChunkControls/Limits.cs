// Replacement for the framework's Limits, written from its callers.

namespace SeltaVel.Constructs.Modules.Main.ChunkControls
{
	/// <summary>
	/// The range of positions along one axis of a construct that are shown.
	/// </summary>
	public class Limits
	{
		public int Min { get; set; } = int.MinValue;

		public int Max { get; set; } = int.MaxValue;

		public bool Contains(int value)
		{
			return value >= Min && value <= Max;
		}

		public void Set(int min, int max)
		{
			Min = min;
			Max = max;
		}
	}
}
