/*
 * Internal wiring for cControl: setters supply the server, HUD, movement, camera and selector
 * links. RunUpdate, RunSendToHUD, CheckDirection and ControlControllers are the calls its owner
 * makes, alongside a team setter.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Avatar.Movement;

namespace SeltaVel.Ftd.Avatar
{
	internal interface I_c_cControl
	{
		void unnetworked_Set_I_cControl_sControl(I_cControl_sControl sControlInterface);

		void Set_I_cControl_HUD(I_cControl_HUD i_c_Control_HUD);

		void Set_I_cControl_cMovement(I_cControl_cMovement i_cControl_cMovement);

		void Set_I_cControl_cCameraControl(I_cControl_cCameraControl instance);

		void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance);

		void RunSendToHUD();

		void SetTeam(ObjectId team);

		void CheckDirection();

		void ControlControllers();

		void RunUpdate();
	}
}
