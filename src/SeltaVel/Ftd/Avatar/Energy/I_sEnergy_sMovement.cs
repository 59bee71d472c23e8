/*
 * Single-method contract returning the current Force through GetForce.
 */
namespace SeltaVel.Ftd.Avatar.Energy
{
	public interface I_sEnergy_sMovement
	{
		Force GetForce();
	}
}
