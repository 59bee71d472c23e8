/*
 * Base for blocks driven by the complex controller input module. Each instance owns an
 * AdvStimuliiModule and wires it to the subclass's RunControl and optional RunControlFromDrive
 * when the item is set. It registers the module with the main construct while the block is
 * available and removes it once the block is lost. Saved settings go to the module, and the
 * secondary interaction opens its settings GUI.
 */
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Core.Timing;

public abstract class BlockWithControl : Block {

	public static ILocFile _locFile;

	public AdvStimuliiModule Control { get; set; } = new AdvStimuliiModule(93u);

	protected BlockWithControl() {
	}

	static BlockWithControl() {
		_locFile = Loc.GetFile("Base_BlockWithControl");
	}

	protected abstract void RunControl(StimulusDirection stimDirection);

	protected virtual void RunControlFromDrive(StimulusDirection stimDirection, float driveValue) {
	}

	public override void ItemSet() {
		base.ItemSet();
		// Hands the module this block and both callbacks; RunControlFromDrive does nothing unless
		// a subclass overrides it.
		Control.Configure(this, RunControl, RunControlFromDrive);
	}

	public override void StateChanged(IBlockStateChange change) {
		base.StateChanged(change);
		// Registration follows state changes, so the construct lists the module only while the
		// block is available; changes that are neither case leave it as it is.
		if (change.IsAvailableToConstruct) {
			MainConstruct.AdvStimuliiRestricted.AddControllableBlock(Control);
		} else if (change.IsLostToConstructOrConstructLost) {
			MainConstruct.AdvStimuliiRestricted.RemoveControllableBlock(Control);
		}
	}

	public override void SetExtraInfo(ExtraInfoArrayReadPackage v) {
		base.SetExtraInfo(v);
		// The module reads its own saved settings from the same extra-info package after the base
		// block has read its part.
		Control.SetExtraInfo(v);
	}

	protected override void AppendToolTip(ProTip tip) {
		base.AppendToolTip(tip);
		tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToAdjust", "Press <<Q>> to adjust the <<complex controller>> inputs for this block"));
	}

	public override void Secondary(Transform T) {
		new ControllableBlockGui().ActivateGui(Control, GuiActivateType.Stack);
	}

}
