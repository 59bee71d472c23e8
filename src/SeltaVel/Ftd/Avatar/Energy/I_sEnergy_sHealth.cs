/*
 * Contract with a single Kill method taking no arguments and returning nothing.
 */
namespace SeltaVel.Ftd.Avatar.Energy
{
	public interface I_sEnergy_sHealth
	{
		void Kill();
	}
}
