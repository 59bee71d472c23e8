/*
 * Internal repair contract taking a selector, movement, a team ObjectId and an arm count paired
 * with an isVisual flag through setters, and exposing RunFixedUpdate.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Avatar
{
	internal interface I_s_sRepair
	{
		void RunFixedUpdate();

		void unnetworked_Set_I_sRepair_cRepair(I_sRepair_cRepair i_sRepair_cRepair);

		void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance);

		void Set_I_All_Movement(I_All_Movement i_All_movement);

		void SetTeam(ObjectId i);

		void SetNumberOfArms(bool isVisual, int i);
	}
}
