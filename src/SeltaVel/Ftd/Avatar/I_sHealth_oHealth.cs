/*
 * The same health update and death calls as I_sHealth_cHealth, aimed at oHealth.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_sHealth_oHealth
	{
		void unnetworked_Client_UpdateHealth(float health);

		void unnetworked_Client_Dead();
	}
}
