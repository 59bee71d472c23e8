// Replacement for the framework's IUserInput (what the player's input is working on), written from its callers and implementers.
namespace SeltaVel.Core.Timing
{
	public interface IUserInput
	{
		UserInputModes Mode { get; }

		bool DrawPaths { get; }

		bool IsOperatingOn(object obj);
	}
}
