// Replacement for the framework's IUiInstruction (what a drawn marker does when the mouse is over it or clicks it), written from its callers.
namespace SeltaVel.Core.Drawing
{
	public interface IUiInstruction
	{
		void LeftClick();

		void RightClick();

		void OnMouseHover(ITipDisplay tipDisplay);

		/// <summary>Lets go of what the instruction holds; gives null, for "instruction = instruction.CleanUp()".</summary>
		IUiInstruction CleanUp();
	}
}
