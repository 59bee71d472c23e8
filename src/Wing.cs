/*
 * Wing block that hands item setup, start-up, state changes, tooltip and tech info to a shared
 * WingCommon, which the constructor links back to this block. Both centre-of-lift properties
 * return the block's own centre.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All.Wings;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class Wing : Block, IWing, IBlock, IAlive, SeltaVel.Common.StatusChecking.IFlagState
{
	public static ILocFile _locFile = Loc.GetFile("ControlSurface_Wing");

	public WingCommon Common { get; set; } = new WingCommon(0u);

	public Wing()
	{
		this.Common.Wing = this;
	}

	public override void ItemSet()
	{
		this.Common.ItemSet();
	}

	public override void BlockStart()
	{
		base.BlockStart();
		this.Common.BlockStart();
	}

	public override bool BlocksPropulsion(Block B)
	{
		// A block counts as blocked when its forward axis is collinear with this wing's up axis.
		return Vector3i.Collinear(B.LocalForward, base.LocalUp);
	}

	public Vector3 CenterOfLiftInVehicleSpace
	{
		get
		{
			return base.CenterBlockInLocalSpace();
		}
	}

	public Vector3 CenterOfLiftInGameWorldSpace
	{
		get
		{
			return base.CenterOfBlockInGameWorldSpace();
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		this.Common.StateChanged(change);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		this.Common.AppendToolTip(tip);
	}

	public override void Secondary(Transform T)
	{
		// Opens the wing UI; the transform argument is not used.
		new WingUi(this).ActivateGui(GuiActivateType.Standard);
	}

	public override BlockTechInfo GetTechInfo()
	{
		return this.Common.AppendTechInfo(base.GetTechInfo());
	}
}
