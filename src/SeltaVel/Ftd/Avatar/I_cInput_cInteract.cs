/*
 * Input reads InteractWith and calls Interact.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_cInput_cInteract
	{
		IInteractable InteractWith { get; }

		void Interact();
	}
}
