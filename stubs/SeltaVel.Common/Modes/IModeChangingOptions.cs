// Replacement for the framework's IModeChangingOptions (how a change of game mode is to be made), written from its callers.
namespace SeltaVel.Common.Modes
{
	public interface IModeChangingOptions
	{
		/// <summary>
		/// Change at once rather than at the end of the frame.
		/// </summary>
		bool ImmediateChange { get; }
	}
}
