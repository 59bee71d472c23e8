/*
 * Takes two health collaborators through unnetworked_ setters and exposes RunFixedUpdate.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_s_sHealth
	{
		void unnetworked_Set_I_sHealth_cHealth(I_sHealth_cHealth i_sHealth_cHealth);

		void unnetworked_Set_I_sHealth_oHealth(I_sHealth_oHealth i_sHealth_oHealth);

		void RunFixedUpdate();
	}
}
