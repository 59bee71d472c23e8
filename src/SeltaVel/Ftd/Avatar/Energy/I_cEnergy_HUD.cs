/*
 * Receives an energy fraction as a float and a charging flag.
 */
namespace SeltaVel.Ftd.Avatar.Energy
{
	public interface I_cEnergy_HUD
	{
		void SetEnergyFraction(float f);

		void SetCharging(bool b);
	}
}
