/*
 * Receiving end of the AI wireless link: lets a block join a mainframe network through a
 * transmitter on the same channel instead of a physical path. While part of the construct, the
 * receiver sits in the construct's AiWirelessReceiverStore, where transmitters find it when
 * spreading feelers. Each arriving feeler adds the straight-line distance to its transmitter onto
 * the node's WirelessDistance. Channel edits go through OnWirelessChannelChange, and
 * RelinkNeighbourNodes marks transmitters on the same channel for recalculation.
 */
using System;
using SeltaVel.Blocks.Ai;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;


public class AIWirelessReciever : AIComponent
{
	static AIWirelessReciever()
	{
		AIWirelessReciever._locFile = Loc.GetFile("AI_WirelessReciever");
	}

	protected override int ConnectionType
	{
		get
		{
			return 7;
		}
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		this.Data.Channel.SetChangeAction(new System.Action<int, int, SeltaVel.Core.Serialisation.Parameters.Prototypes.ChangeFunctionCallType>(this.OnWirelessChannelChange), false, false);
	}

	protected override void RelinkNeighbourNodes()
	{
		// No relinking while the construct is destroyed or being scrapped.
		if (this.MainConstruct.Destroyed || this.MainConstruct.IsScrapping)
		{
			return;
		}
		foreach (AIWirelessTransmitter wirelessTransmitter in this.MainConstruct.iBlockTypeStorage.AiWirelessTransmitterStore.Blocks)
		{
			// Transmitters without a node are skipped. Channel 0 gets no special case here, so
			// transmitters on 0 are flagged too.
			if (wirelessTransmitter.Node != null && wirelessTransmitter.Data.Channel.Us == this.Data.Channel.Us)
			{
				wirelessTransmitter.Node.RecalculationNeeded = true;
			}
		}
	}

	protected override bool CheckAccessToFeeler(AiFeeler Feeler)
	{
		// Accepts every feeler.
		return true;
	}

	public override void FeelerFlowDown(AiFeeler feeler)
	{
		AiNode node = base.Node;
		// The distance accumulates across feelers: feelers from transmitters 30 and 40 units away
		// add 70 in total.
		node.WirelessDistance += (feeler.WirelessSignalOrigin - this.GameWorldPosition).magnitude;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(AIWirelessReciever._locFile.Get("SpecialName", "AI Wireless Receiver", true), AIWirelessReciever._locFile.Get("SpecialDescription", "Wireless Transmitters connect to these and allow mainframes to take control of distant AI components", true));
		// Channel 0 means receiving is off.
		if ((int)this.Data.Channel == 0)
		{
			tip.Add(Position.Left, AIWirelessReciever._locFile.Format("Tip_WirelessOff", "<!Receiving turned off!>", Array.Empty<object>()));
		}
		else
		{
			tip.Add(Position.Left, AIWirelessReciever._locFile.Format("Tip_ReceivingOn", "Receiving on <<channel {0}>>", new object[]
			{
				this.Data.Channel
			}));
		}
		if (!this.LinkedUp)
		{
			tip.Add(Position.Left, AIWirelessReciever._locFile.Format("Tip_NoConnection", "<!No mainframe connection.!> Ensure a wireless transmitter exists on the same channel.", Array.Empty<object>()));
		}
		else
		{
			tip.Add(Position.Left, AIWirelessReciever._locFile.Format("Tip_ReceivingFrom", "Receiving wireless signals from {0}", new object[]
			{
				this.Node.Name
			}));
		}
		tip.SetSpecial_Interaction(AIWirelessReciever._locFile.Get("Tip_PressQToChange", "Press <<Q>> to change wireless channel", true));
	}

	public override void Secondary(Transform T)
	{
		new AiChannelSetter(this.Data, "Receiver", "receive").ActivateGui(GuiActivateType.Ui);
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			// Entering the store makes this receiver visible to transmitters, and leaving it stops
			// wireless feelers from reaching it.
			this.MainConstruct.iBlockTypeStorage.AiWirelessReceiverStore.Add(this);
			return;
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			this.MainConstruct.iBlockTypeStorage.AiWirelessReceiverStore.Remove(this);
		}
	}

	public override void SetParameters1(Vector4 v)
	{
		// Only w of the old parameter vector carries the channel; it is truncated and then kept
		// within 0–9 by the clamped variable.
		this.Data.Channel.Us = (int)v.w;
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(AIWirelessReciever._locFile.Get("TechInfo_RecievesWirelessly", "Receives wirelessly from transmitter on one of 10 channels", true)).AddStatement(AIWirelessReciever._locFile.Get("TechInfo_PhysicallyConnects", "Physically connects downwards to other components to feed the signals into them.", true));
	}

	public WirelessData Data { get; set; } = new WirelessData(361u);

	public static ILocFile _locFile;
}
