/*
 * Internal wiring for the input part: setters for the parts it drives, such as movement, items,
 * repair, control, interaction, build, selector, camera and resource storage, plus Update and
 * FixedUpdate runs. The camera and resource storage types are qualified with their Movement and
 * ResourceStorage namespaces.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Avatar
{
	internal interface I_c_cInput
	{
		void RunUpdate();

		void RunFixedUpdate();

		void Set_I_cInput_cMovement(I_cInput_cMovement i_cInput_cMovement);

		void Set_I_cInput_cItem(I_cInput_cItem i_cInput_cItem);

		void Set_I_cInput_cRepair(I_cInput_cRepair i_c_cRepair);

		void Set_I_cInput_cControl(I_cInput_cControl i_cInput_cControl);

		void Set_I_cInput_cInteract(I_cInput_cInteract i_cInput_cInteract);

		void Set_I_cInput_cBuild(I_cInput_cBuild i_cInput_cBuld);

		void Set_I_All_ConstructableSelector(I_All_ConstructableSelector i_All_ConstructableSelector);

		void Set_I_cInput_cCameraControl(Movement.I_cInput_cCameraControl instance);

		void Set_I_cInput_cResourceStorage(ResourceStorage.I_cInput_cResourceStorage instance);
	}
}
