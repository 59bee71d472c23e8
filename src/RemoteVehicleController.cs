/*
 * Marks a block as a remotely controlled vehicle controller. While the block is part of a
 * construct it is listed in the global RemoteVehicleControllers collection. A secondary
 * interaction switches its control mode between simple water and air. Tooltip and tech-info text
 * come from one localisation file, which the static constructor loads before any instance uses it.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using JetBrains.Annotations;
using UnityEngine;

public class RemoteVehicleController : VehicleController
{
	/// <summary>
	/// Shared by all instances and assigned once in the static constructor, so every Get call below
	/// reads from the same file.
	/// </summary>
	public static ILocFile _locFile;

	/// <summary>
	/// Left empty, so none of the base class's BlockStart behaviour runs for this block.
	/// </summary>
	public override void BlockStart()
	{
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// Adding on availability and removing on loss must stay paired. Without the removal, the
		// global list would keep a reference to a controller that is no longer on a construct.
		if (change.IsAvailableToConstruct)
		{
			Objects.Instance.RemoteVehicleControllers.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			Objects.Instance.RemoteVehicleControllers.Remove(this);
		}
	}

	public override void Secondary(Transform T)
	{
		// Acts as a two-way toggle: waterSimple becomes air, and any other mode, air included,
		// becomes waterSimple.
		if ((enumConstructableControllerModes)base.Data.Type == enumConstructableControllerModes.waterSimple)
		{
			ChangeToMode(enumConstructableControllerModes.air);
			return;
		}
		ChangeToMode(enumConstructableControllerModes.waterSimple);
	}

	protected override void AppendToolTip([NotNull] ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Remote vehicle controller"), _locFile.Get("SpecialDescription", "Allows a control terminal to remotely control the vehicle"));
		// Only the air and waterSimple modes add an interaction hint. Any other mode leaves the
		// tooltip without one.
		if (base.Data.Type.Us == enumConstructableControllerModes.air)
		{
			tip.SetSpecial_Interaction(_locFile.Get("Tip_AirControls", "Press <<Q>> to change from air controls to water controls"));
		}
		else if (base.Data.Type.Us == enumConstructableControllerModes.waterSimple)
		{
			tip.SetSpecial_Interaction(_locFile.Get("Tip_WaterControls", "Press <<Q>> to change from water controls to air controls"));
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_ChangeMode", "Interact to change mode. Do this before using the terminal!")).AddStatement(_locFile.Get("TechInfo_ProvideWaterMode", "Can provide water mode, land mode and air mode")).AddStatement(_locFile.Get("TechInfo_AccessExtraControlOptions", "Use construct info UI (<<V>>) to access extra control options")).AddStatement(_locFile.Get("TechInfo_Controlled", "Controlled using the <<Control Terminal>>"));
	}

	public override bool IsRemoteControlled()
	{
		return true;
	}

	static RemoteVehicleController()
	{
		_locFile = Loc.GetFile("Control_RemoteVehicleController");
	}
}
