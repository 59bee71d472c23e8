/*
 * Provides the shared behaviour for blocks that join a steam crank network. Each block reads its
 * size tier from the item's Size variable and refuses feelers from nodes of a different size. It
 * can also build a MovingPart whose speed and angle come from one SpeedReturnSteamCrank, which is
 * later pointed at a node through AssignANode. The secondary action opens a transmission, motor or
 * stats window, chosen by what governs the block's current node.
 */
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Common.MovingParts.Axes;
using SeltaVel.Common.MovingParts.Axes.Parts;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Displayer;
using UnityEngine;

namespace SeltaVel.Blocks.SteamEngines
{
	public abstract class SteamCrankComponent : BlockComponent<SteamCrankNode, SteamCrankFeeler, SteamCrankConnectedTypeInfo>, IBlockWithSteamStats
	{
		protected SteamSize Size { get; set; }

		public SteamStats Stats { get; set; }

		public virtual SteamPartType PartType => SteamPartType.Shaft;
		
		
		public override void ItemSet()
		{
			base.ItemSet();
			Size = SteamSize.GetByItemParameter(item.Code.Variables.GetInt("Size", 0));
		}

		protected override bool CheckAccessToFeeler(SteamCrankFeeler Feeler)
		{
			// A size mismatch rejects the feeler before any base check runs, so blocks of
			// differing sizes never share a node.
			if (Feeler.Node.Size != Size) return false;
			return base.CheckAccessToFeeler(Feeler);
		}

		protected MovingPart FinaliseTheMovingPart(Constructs.Blocks.Parts.IRenderableInChunk toRender)
		{
			// This starts with no node. The same object serves as both Speed and Angle, and
			// AssignANode casts Speed back to this type, so Speed must stay a
			// SpeedReturnSteamCrank.
			SpeedReturnSteamCrank speedReturn = new SpeedReturnSteamCrank(null);
			MovingPart mvp = new MovingPart
			{
				Renderable = toRender,
				PositionWhichAxisRunsThrough = LocalPosition,
				AxisOfRotation = LocalForward,
				MaterialRuntimeId = item.MaterialReference.Reference.RuntimeId,
				Speed = speedReturn,
				Reference = MovingPartReference.SteamEnginePart,
				Angle = speedReturn
			};
			toRender.ChunkStuff.ConfigureForOffsetFromAxisOfRotation(LocalForward);
			return mvp;
		}

		protected void AssignANode(MovingPart part, SteamCrankNode crankNode)
		{
			((SpeedReturnSteamCrank)part.Speed).Node = crankNode;
		}

		public override void Secondary(Transform T)
		{
			if (Node == null) return;
			// A transmission window needs stats, a motor window opens whether or not stats exist,
			// and any other governor falls back to a standalone stats window, which also needs
			// stats.
			if (Node.GovernorType == SteamPartType.Transmission && Stats != null)
				new SteamCrankTransmissionUi(Node.GoverningBlock as SteamCrankTransmission).ActivateGui(GuiActivateType.OnlyOnAuthority);
			else if (Node.GovernorType == SteamPartType.Motor)
				new SteamCrankMotorUi(Node.GoverningBlock as SteamCrankMotor).ActivateGui(GuiActivateType.OnlyOnAuthority);
			else if (Stats != null) new SteamStatStandaloneUi(Stats).ActivateGui(GuiActivateType.OnlyOnAuthority);
		}
	}
}
