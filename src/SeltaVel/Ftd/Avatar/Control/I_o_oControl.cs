/*
 * Receives a team ObjectId, an I_cControl_cMovement and an I_All_ConstructableSelector through
 * setters, and exposes CheckDirection.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Avatar.Control
{
	public interface I_o_oControl
	{
		void CheckDirection();

		void Set_I_cControl_cMovement(I_cControl_cMovement instance);

		void SetTeam(ObjectId team);

		void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance);
	}
}
