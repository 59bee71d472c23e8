/*
 * Fills the avatar's part registry. Each setter takes one part interface, and each matches a
 * getter of the same type in I_All_cInterface. The parts include build, selector, control,
 * movement, camera, item and repair, as well as the global position object and the damage logger.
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
	public interface I_c_cInterface
	{
		void Set_I_All_Movement(I_All_Movement instance);

		void Set_I_All_cBuild(I_All_cBuild instance);

		void Set_I_world_cBuild(I_world_cBuild instance);

		void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance);

		void Set_I_world_cControl(I_world_cControl instance);

		void Set_I_world_cMovement(I_world_cMovement instance);

		void Set_I_world_cCameraControl(I_world_cCameraControl instance);

		void Set_I_cControl_cCameraControl(I_cControl_cCameraControl instance);

		void SetGlobalPositionObject(IGlobalPosition globalPositionObject);

		/// <summary>
		/// The same IDamageLogger setter also appears on I_c_cItem and I_o_oItem.
		/// </summary>
		void SetGunnerReward(IDamageLogger instance);

		void Set_I_world_cItem(I_world_cItem instance);

		void Set_I_world_cRepair(I_world_cRepair instance);
	}
}
