/*
 * Loads a vehicle through the base step, then points the external camera at that construct's core;
 * it ignores the base result and always reports Done.
 */
using SeltaVel.Core.Returns;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Boot.Instructions
{
	public class BootInstruction_LoadVehicleAndFocus : BootInstruction_LoadVehicle
	{
		public override InstructionState Run()
		{
			base.Run();
			// Set before focusing because the focus call keeps the current focus distance.
			ProfileManager.Instance.GetModule<MViewAndControl>().FocusCameraDistance = 100f;
			ClientInterface.GetInterface().Get_I_world_cCameraControl().FocusExternalCameraOnThis(new FocusCameraSettings(new PositionReturnConstruct(this.C, PositionReturnConstructReferenceSelection.Core), DistanceChangeMethod.MaintainCurrentFocusDistance));
			return InstructionState.Done;
		}
	}
}
