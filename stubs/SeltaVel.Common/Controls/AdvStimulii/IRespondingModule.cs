// Replacement for the framework's IRespondingModule, written from its callers.

namespace SeltaVel.Common.Controls.AdvStimulii
{
	/// <summary>
	/// A module that responds to control, as shown in a block's control window.
	/// </summary>
	public interface IRespondingModule
	{
		string Name { get; }
		float ControlValueNow { get; }
	}
}
