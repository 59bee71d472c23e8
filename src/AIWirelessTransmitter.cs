/*
 * Sending end of the AI wireless link: physically connected into a mainframe network, it passes
 * feelers on to every receiver in the construct that shares its channel. While part of the
 * construct it is listed in AiWirelessTransmitterStore, so receivers can mark it for relinking.
 * Channel 0 stops all sending. The channel is set through the Q-key dialog or from old parameter
 * data.
 */
using SeltaVel.Blocks.Ai;
using SeltaVel.Core.Recursion;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AIWirelessTransmitter : AIComponent
{
	static AIWirelessTransmitter()
	{
		AIWirelessTransmitter._locFile = Loc.GetFile("AI_WirelessTransmitter");
	}

	protected override int ConnectionType
	{
		get
		{
			return 3;
		}
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		this.Data.Channel.SetChangeAction(new System.Action<int, int, SeltaVel.Core.Serialisation.Parameters.Prototypes.ChangeFunctionCallType>(this.OnWirelessChannelChange), false, false);
	}

	protected override void OptionalFeelerSpread(IStack<SeltaVel.Blocks.BlockBaseClass.ICall<AiNode, AiFeeler, AiConnectedTypeInfo>> stack, AiFeeler feeler)
	{
		// Channel 0 sends nothing. Any other channel reaches every matching receiver, not just the
		// first one.
		if ((int)this.Data.Channel != 0)
		{
			foreach (AIWirelessReciever wirelessReciever in this.MainConstruct.iBlockTypeStorage.AiWirelessReceiverStore.Blocks)
			{
				if (wirelessReciever.Data.Channel.Us == this.Data.Channel.Us)
				{
					// The same feeler object is reused for each match, and its origin and
					// propagating block are reset to this transmitter before each spread.
					// Receivers use that origin to add distance.
					feeler.WirelessSignalOrigin = this.GameWorldPosition;
					this.TagFeelerConnectRules(feeler);
					feeler.propagatingBlock = this;
					wirelessReciever.SpreadFeelers(stack, feeler);
				}
			}
		}
	}

	public override void Secondary(Transform T)
	{
		new AiChannelSetter(this.Data, "Transmitter", "send").ActivateGui(GuiActivateType.Ui);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(AIWirelessTransmitter._locFile.Get("SpecialName", "AI Wireless Transmitter", true), AIWirelessTransmitter._locFile.Get("SpecialDescription", "Allows a mainframe to connect to distant AI blocks by connecting to distant AI Wireless Receivers", true));
		if ((int)this.Data.Channel == 0)
		{
			tip.Add(Position.Left, AIWirelessTransmitter._locFile.Format("Tip_TransmissionOff", "<!Transmission turned off!>", System.Array.Empty<object>()));
		}
		else
		{
			tip.Add(Position.Left, AIWirelessTransmitter._locFile.Format("Tip_TransmissionOn", "Transmitting on <<channel {0}>>", new object[]
			{
				this.Data.Channel
			}));
		}
		if (!this.LinkedUp)
		{
			tip.Add(Position.Left, AIWirelessTransmitter._locFile.Format("Tip_Disconnected", "<!No mainframe connection.!> Make sure you've physically connected this to a mainframe using physical AI connector blocks", System.Array.Empty<object>()));
		}
		tip.SetSpecial_Interaction(AIWirelessTransmitter._locFile.Get("Tip_PressQToChange", "Press <<Q>> to change wireless channel", true));
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			// The store is where receivers look when relinking, so a transmitter outside it is
			// never flagged.
			this.MainConstruct.iBlockTypeStorage.AiWirelessTransmitterStore.Add(this);
			return;
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			this.MainConstruct.iBlockTypeStorage.AiWirelessTransmitterStore.Remove(this);
		}
	}

	public override void SetParameters1(Vector4 v)
	{
		// Only w carries the channel; it is truncated, and the clamped variable keeps it within
		// 0–9.
		this.Data.Channel.Us = (int)v.w;
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(AIWirelessTransmitter._locFile.Get("TechInfo_Transmits", "Transmits on one of 10 channels", true)).AddStatement(AIWirelessTransmitter._locFile.Get("TechInfo_PhysicallyConnects", "Physically connects from below so place on top of an AI connnector or a mainframe", true));
	}

	public WirelessData Data { get; set; } = new WirelessData(361u);

	public static ILocFile _locFile;
}
