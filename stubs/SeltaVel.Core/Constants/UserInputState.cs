// Replacement for the framework's user input state held by Get.UserInput, written from its callers.
namespace SeltaVel.Core.Constants
{
	public class UserInputState
	{
		public bool AllGameControlsEnabled { get; set; } = true;
		public bool MouseLookEnabled { get; set; } = true;
		public bool UiOpen { get; set; }
	}
}
