/*
 * A wing block with AI-connector behaviour. It hands all wing-specific work to a shared WingCommon
 * helper. Each lifecycle, state-change, tooltip and tech-info hook runs the base connector logic
 * first and then the matching WingCommon method.
 */
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All.Wings;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AIConnectorWing : AIConnector, IWing, IBlock, IAlive, IFlagState
{
	public static ILocFile _locFile = Loc.GetFile("ControlSurface_Wing_AI");

	public WingCommon Common { get; set; } = new WingCommon(0u);

	/// <summary>
	/// WingCommon needs a back-reference to its owning wing before any of its other methods are
	/// called, so it is set here in the constructor.
	/// </summary>
	public AIConnectorWing()
	{
		Common.Wing = this;
	}

	public override void ItemSet()
	{
		Common.ItemSet();
	}

	public override void ComponentStart()
	{
		// The block's own start runs before the wing helper starts, so the helper sees a started
		// block.
		BlockStart();
		Common.BlockStart();
	}

	/// <summary>
	/// Any block whose forward axis lies along this wing's up axis, pointing either way, counts as
	/// blocked.
	/// </summary>
	public override bool BlocksPropulsion(Block B)
	{
		return Vector3i.Collinear(B.LocalForward, LocalUp);
	}

	/// <summary>
	/// Lift is taken to act at the block's centre, in both vehicle and world space.
	/// </summary>
	public Vector3 CenterOfLiftInVehicleSpace
	{
		get => CenterBlockInLocalSpace();
	}

	public Vector3 CenterOfLiftInGameWorldSpace
	{
		get => CenterOfBlockInGameWorldSpace();
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		Common.StateChanged(change);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		Common.AppendToolTip(tip);
	}

	public override void Secondary(Transform T)
	{
		// A new WingUi is built on every secondary action instead of being cached.
		new WingUi(this).ActivateGui(GuiActivateType.Norm);
	}

	public override BlockTechInfo GetTechInfo()
	{
		return Common.AppendTechInfo(base.GetTechInfo());
	}
}
