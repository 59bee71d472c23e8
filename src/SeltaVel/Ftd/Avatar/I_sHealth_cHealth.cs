/*
 * Pushes a health value and a death notice to cHealth.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_sHealth_cHealth
	{
		void unnetworked_Client_UpdateHealth(float health);

		void unnetworked_Client_Dead();
	}
}
