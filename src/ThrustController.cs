/*
 * Turns vehicle key inputs into control requests on the owning construct and adds thruster
 * balancing for movement inputs. When the block starts, its controller mode default becomes
 * thruster. InterpretTheseInputs tests each input on its own, so a key set holding several inputs
 * raises several requests in one call. View and static inputs go straight to ControlsRestricted.
 * Each movement input first recalculates and applies the matching balanced thruster group on
 * ThrustersRestricted, then requests the same control.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Localisation;
using SeltaVel.Ui.Tips;
using SeltaVel.PlayerProfiles;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class ThrustController : ConstructableController
{
	/// <summary>
	/// Shared by every instance and looked up once for the class; the tooltip and tech info resolve
	/// their keys, such as SpecialName, against this file.
	/// </summary>
	public static ILocFile _locFile = Loc.GetFile("Control_ThrustController");

	public override void BlockStart()
	{
		base.BlockStart();
		// Runs after base.BlockStart and makes thruster the default controller mode for this
		// block.
		Data.Type.AlterDefault(enumConstructableControllerModes.thruster);
	}

	/// <summary>
	/// Every request uses full strength 1. The inputs do not exclude each other, so opposing keys
	/// such as Up and Down held together each raise their own request. The return value comes from
	/// the key set itself, not from anything tested here.
	/// </summary>
	public override bool InterpretTheseInputs(KeySet k)
	{
		if (k.Is(KeyInputsForVehicles.UpView))
		{
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.UpView, 1f);
		}
		if (k.Is(KeyInputsForVehicles.DownView))
		{
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.DownView, 1f);
		}
		if (k.Is(KeyInputsForVehicles.LeftView))
		{
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.LeftView, 1f);
		}
		if (k.Is(KeyInputsForVehicles.RightView))
		{
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.RightView, 1f);
		}
		if (k.Is(KeyInputsForVehicles.UpStatic))
		{
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.UpStatic, 1f);
		}
		if (k.Is(KeyInputsForVehicles.DownStatic))
		{
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.DownStatic, 1f);
		}
		if (k.Is(KeyInputsForVehicles.LeftStatic))
		{
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.LeftStatic, 1f);
		}
		if (k.Is(KeyInputsForVehicles.RightStatic))
		{
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.RightStatic, 1f);
		}
		if (k.Is(KeyInputsForVehicles.NeutralStatic))
		{
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.NeutralStatic, 1f);
		}
		// From here on each movement input takes two steps: the balanced thruster group for that
		// direction is recalculated if needed and applied, and only then is the control requested,
		// so the balancing is in place before the request. Descend uses BalancedDownwards, Ascend
		// uses BalancedUpwards, and strafing uses the side-step groups.
		if (k.Is(KeyInputsForVehicles.Up))
		{
			MainConstruct.ThrustersRestricted.BalancedNoseUp.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.Up, 1f);
		}
		if (k.Is(KeyInputsForVehicles.Down))
		{
			MainConstruct.ThrustersRestricted.BalancedNoseDown.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.Down, 1f);
		}
		if (k.Is(KeyInputsForVehicles.Left))
		{
			MainConstruct.ThrustersRestricted.BalancedYawLeft.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.Left, 1f);
		}
		if (k.Is(KeyInputsForVehicles.Right))
		{
			MainConstruct.ThrustersRestricted.BalancedYawRight.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.Right, 1f);
		}
		if (k.Is(KeyInputsForVehicles.RollLeft))
		{
			MainConstruct.ThrustersRestricted.BalancedRollLeft.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.RollLeft, 1f);
		}
		if (k.Is(KeyInputsForVehicles.RollRight))
		{
			MainConstruct.ThrustersRestricted.BalancedRollRight.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.RollRight, 1f);
		}
		if (k.Is(KeyInputsForVehicles.Forwards))
		{
			MainConstruct.ThrustersRestricted.BalancedForwards.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.Forwards, 1f);
		}
		if (k.Is(KeyInputsForVehicles.Backwards))
		{
			MainConstruct.ThrustersRestricted.BalancedBackwards.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.Backwards, 1f);
		}
		if (k.Is(KeyInputsForVehicles.StrafeLeft))
		{
			MainConstruct.ThrustersRestricted.BalancedSideStepLeft.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.StrafeLeft, 1f);
		}
		if (k.Is(KeyInputsForVehicles.StrafeRight))
		{
			MainConstruct.ThrustersRestricted.BalancedSideStepRight.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.StrafeRight, 1f);
		}
		if (k.Is(KeyInputsForVehicles.Descend))
		{
			MainConstruct.ThrustersRestricted.BalancedDownwards.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.Descend, 1f);
		}
		if (k.Is(KeyInputsForVehicles.Ascend))
		{
			MainConstruct.ThrustersRestricted.BalancedUpwards.RecalculateIfNecessaryAndApply(false);
			MainConstruct.ControlsRestricted.MakeRequest(ControlType.Ascend, 1f);
		}
		return k.SomethingDone;
	}

	/// <summary>
	/// Left empty, so the secondary interaction does nothing for this block.
	/// </summary>
	public override void Secondary(UnityEngine.Transform T)
	{
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Thrust controller", true), _locFile.Get("SpecialDescription", "Uses 'Air mode' bindings but adds thruster balancing before each request.", true));
	}

	public override BlockTechInfo GetTechInfo()
	{
		// Chains two statements on one BlockTechInfo: air-mode behaviour first, then the thruster
		// balancing.
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_VehicleController", "The same as the Vehicle Controller in Air Mode.", true)).AddStatement(_locFile.Get("TechInfo_AddsThrusterBalancing", "But it adds thruster balancing before each request.", true));
	}
}
