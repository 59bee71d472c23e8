/*
 * Non-governing block that joins a control surface pivot's node. When the pivot's feeler reaches
 * it, it adds its own mesh and any decoration meshes on its cells into the pivot's combined mesh,
 * placed relative to the pivot. It also adds its force-per-speed and weight into the node's
 * totals. The node's force point becomes the weight-averaged centre of all joined blocks. A feeler
 * is accepted only when this block's up axis is parallel or opposite to the pivot's. Interaction
 * and tooltip are forwarded to the pivot once linked.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System.Collections.Generic;
using UnityEngine;

public class ControlSurfaceComponent : BlockComponent<ControlSurfaceNode, ControlSurfaceFeeler, ControlSurfaceConnectedTypeInfo>
{
	public static ILocFile _locFile;

	private float _forcePerSpeed = 0.4f;

	private MeshInfo _meshInfo;

	protected override int ConnectionType => 0;

	static ControlSurfaceComponent()
	{
		_locFile = Loc.GetFile("ControlSurface_Component");
	}

	public override void ItemSet()
	{
		base.ItemSet();
		// Scaled by the cells the block occupies, so a 3-cell block with a variable of 0.4
		// contributes 1.2.
		_forcePerSpeed = item.Code.Variables.GetFloat("ForcePerSpeed", _forcePerSpeed) * (float)item.SizeInfo.ArrayPositionsUsed;
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		_meshInfo = new MeshInfo(item.MaterialReference.Reference, MainConstruct.ChunkControlsRestricted)
		{
			Mesh = ChunkStuff.Mesh,
			Color = new ColorReturnBlock(this),
			TimeOutDelay = 1.1f,
			ObjToRender = this
		};
	}

	public override bool BlocksPropulsion(Block B)
	{
		return Vector3i.Collinear(LocalUp, B.LocalForward);
	}

	protected override bool CheckAccessToFeeler(ControlSurfaceFeeler Feeler)
	{
		if (!base.CheckAccessToFeeler(Feeler))
		{
			return false;
		}
		// Perpendicular orientations are rejected; both the same and the reversed up axis pass.
		if (LocalUp != Feeler.Node.GoverningBlock.LocalUp && LocalUp != -Feeler.Node.GoverningBlock.LocalUp)
		{
			return false;
		}
		return true;
	}

	public override void FeelerFlowDown(ControlSurfaceFeeler feeler)
	{
		_meshInfo.SetAdjPosAndRotLocalFrameWithOrientation(Node.GoverningBlock.LocalPosition, Node.GoverningBlock.LocalRotation, true);
		Node.GoverningBlock.FullControlSurfaceMesh.Add(_meshInfo);
		Node.ForcePerSpeed += _forcePerSpeed;
		Node.TotalWeight += (float)item.Weight;
		// Running weighted mean, which relies on TotalWeight already including this block.
		// Example: the point is at x=0 with weight 10, and this block weighs 10 and sits at x=2.
		// The total becomes 20, and the point moves by 2*10/20=1, to x=1.
		Node.LocalPositionToApplyForceTo += (CenterBlockInLocalSpace() - Node.LocalPositionToApplyForceTo) * (float)item.Weight / Node.TotalWeight;
		// bits starts at 1 and is passed by ref to GetPosition, so the loop bound can be changed
		// while iterating over the block's positions.
		int bits = 1;
		for (int idx = 0; idx < bits; idx++)
		{
			Vector3i position = GetPosition(idx, ref bits);
			if (GetConstructableOrSubConstructable().DecorationsRestricted.GetDecorations(position, out List<Decoration> listOfDecorations))
			{
				foreach (Decoration item in listOfDecorations)
				{
					MeshInfo meshInfo = item.GetMeshInfo();
					// Decorations that return no mesh info are skipped.
					if (meshInfo == null) continue;
					meshInfo.SetAdjPosAndRotLocalFrameWithOrientation(Node.GoverningBlock.LocalPosition, Node.GoverningBlock.LocalRotation, true);
					Node.GoverningBlock.FullControlSurfaceMesh.Add(meshInfo);
				}
			}
		}
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
		// Warns only when linked, since the responder checked belongs to the governing pivot.
		if (LinkedUp && !Node.GoverningBlock.Responder.HasAnything())
		{
			updater.FlagWarning(this, _locFile.Get("Tip_NotConfigured", "<!Response not configured, please configure!>", true));
		}
	}

	public override void Secondary(Transform T)
	{
		if (LinkedUp)
		{
			Node.GoverningBlock.Secondary(T);
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		if (LinkedUp)
		{
			Node.GoverningBlock.BuildCommonTooltip(tip);
		}
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to a control surface pivot", true);
	}
}
