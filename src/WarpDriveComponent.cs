/*
 * Shared base for the warp drive's rod, stabilizer and terminator parts. Interaction is passed to
 * the drive's controller, and the tooltip shows the controller's rod or stabilization figures, or
 * info only when the part is unattached.
 */
using SeltaVel.Ui.Tips;
using UnityEngine;


public abstract class WarpDriveComponent : BlockComponent <WarpDriveNode, WarpDriveFeeler, WarpConnectedTypeInfo>
{
	protected virtual bool UseRodTooltip => true;

	public override void Secondary (Transform T)
	{
		Node?.GoverningBlock.Secondary (T);
	}

	protected override void AppendToolTip (ProTip tip)
	{
		base.AppendToolTip (tip);

		tip.SetSpecial_Name (item.DisplayName.ToString (), item.Description.ToString ());

		if (Node == null)
			tip.InfoOnly = true;
		else if (UseRodTooltip)
			WarpSharedUiHelper.AppendRodTip (tip, Node.GoverningBlock);
		else
			WarpSharedUiHelper.AppendStabilizationTip (tip, Node.GoverningBlock);
	}
}
