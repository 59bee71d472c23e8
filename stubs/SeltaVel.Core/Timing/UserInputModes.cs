// Replacement for the framework's UserInputModes (what kind of thing the player's input is working on), written from its callers.
namespace SeltaVel.Core.Timing
{
	public enum UserInputModes
	{
		None,
		VehicleUi
	}
}
