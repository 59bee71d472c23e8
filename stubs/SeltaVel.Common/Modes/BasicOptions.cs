// Replacement for the framework's BasicOptions, written from its callers.

namespace SeltaVel.Common.Modes
{
	/// <summary>
	/// How a change of game mode is to be made.
	/// </summary>
	public class BasicOptions : IModeChangingOptions
	{
		/// <summary>
		/// Change at once rather than at the end of the frame.
		/// </summary>
		public bool ImmediateChange { get; set; }
	}
}
