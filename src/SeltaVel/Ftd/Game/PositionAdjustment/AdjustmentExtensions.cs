namespace SeltaVel.Ftd.Game.PositionAdjustment
{
	/// <summary>
	/// Helpers for testing AdjustFor flag sets.
	/// </summary>
	public static class AdjustmentExtensions
	{
		// This is a replacement for the built in HasFlag() extension, which produces garbage 
		public static bool HasAFlagNoGarbage(this AdjustFor value, AdjustFor flags) => (value & flags) != 0;
	}
}
