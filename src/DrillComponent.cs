/*
 * Adds the drill's stats and toggle hint to the block tooltip, and makes the secondary action
 * switch the drill on or off once the component is linked to a node.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public abstract class DrillComponent : BlockComponent<DrillNode, DrillFeeler, DrillConnectedTypeInfo>
{
	public static ILocFile _locFile;

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		// Both steps need Node, so they only run once the component is linked to a node.
		if (LinkedUp)
		{
			Node.AppendTip(tip);
			tip.SetSpecial(UniqueTipType.BlockKeybindDescriptionDetails2, new ProTipSegment_TextAdjustableRight(500, _locFile.Get("Tip_PressQToToggle", "Press <<Q>> to toggle drill on/off")));
		}
	}

	public override void Secondary(Transform T)
	{
		if (LinkedUp)
		{
			Node.GoverningBlock.Toggle();
		}
	}

	static DrillComponent()
	{
		_locFile = Loc.GetFile("Drills_Component");
	}
}
