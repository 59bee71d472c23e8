/*
 * Shows the contextual interact prompt and a fraction for how long Q is held.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_cInteract_HUD
	{
		void SetContextualInteract(bool b);

		void SetQHeldForFraction(float f);
	}
}
