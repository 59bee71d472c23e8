/*
 * Acts as a single access point to the avatar's component interfaces: each getter returns one
 * part, such as build, selection, movement, control, item, camera, repair, damage logging or
 * global position. Each getter matches a setter of the same type in I_c_cInterface, which is where
 * these parts are supplied.
 */
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Avatar.Control;
using SeltaVel.Ftd.Avatar.Health;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.Ftd.Avatar.Items;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Ftd.Avatar.Repair;
using SeltaVel.Ftd.DamageLogging;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_All_cInterface
	{
		I_All_cBuild Get_I_All_cBuild();

		I_All_ConstructableSelector Get_I_All_ConstructableSelector();

		I_world_cBuild Get_I_world_cBuild();

		I_All_Movement Get_I_All_Movement();

		I_world_cControl Get_I_world_cControl();

		I_world_cItem Get_I_world_cItem();

		I_world_cMovement Get_I_world_cMovement();

		I_world_cCameraControl Get_I_world_cCameraControl();

		I_cControl_cCameraControl Get_I_cControl_cCameraControl();

		IDamageLogger GetGunnerReward();

		IGlobalPosition GetGlobalPositionObject();

		I_world_cRepair Get_I_world_cRepair();
	}
}
