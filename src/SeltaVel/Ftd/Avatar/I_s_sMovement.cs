/*
 * Exposes SimulateMovement and takes a control-is-local flag and an I_sMovement_cMovement.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_s_sMovement
	{
		void SimulateMovement();

		void SetControlIsLocal(bool b);

		void Set_I_sMovement_cMovement(I_sMovement_cMovement instance);
	}
}
