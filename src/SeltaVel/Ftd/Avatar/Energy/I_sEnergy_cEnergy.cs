/*
 * Receives an energy value, charging status through two setters, and a Death call.
 */
namespace SeltaVel.Ftd.Avatar.Energy
{
	public interface I_sEnergy_cEnergy
	{
		void SetEnergy(float f);

		void SetChargingStatus(bool charging);

		void Client_SetChargingStatus(bool charging);

		void Death();
	}
}
