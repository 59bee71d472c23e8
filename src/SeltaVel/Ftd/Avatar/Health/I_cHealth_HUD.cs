/*
 * Receives a health value as a float through SetHealth.
 */
namespace SeltaVel.Ftd.Avatar.Health
{
	public interface I_cHealth_HUD
	{
		void SetHealth(float health);
	}
}
