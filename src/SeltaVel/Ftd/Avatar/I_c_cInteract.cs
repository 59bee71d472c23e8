/*
 * Internal wiring for interaction: Observe is its one action, and setters supply the server, HUD,
 * build, movement and control links.
 */
namespace SeltaVel.Ftd.Avatar
{
	internal interface I_c_cInteract
	{
		void Observe();

		void unnetworked_Set_I_cInteract_sInteract(I_cInteract_sInteract i_cInteract_sInteract);

		void Set_I_cInteract_HUD(I_cInteract_HUD i_cInteract_HUD);

		void Set_I_All_cBuild(I_All_cBuild i_All_cBuild);

		void Set_I_All_Movement(I_All_Movement i_All_Movement);

		void Set_I_cInteract_cControl(I_cInteract_cControl instance);
	}
}
