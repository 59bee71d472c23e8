/*
 * Missile receiver block that links to transmitters on the same main construct by wireless
 * channel. It lists itself in the construct's receiver store while the block is available, which
 * is where transmitters look for it when they spread missile feelers. When links need rebuilding,
 * it flags every transmitter on its channel that has a node. Q opens a channel picker, and the
 * tooltip shows the channel, with 0 meaning receiving is off, and the linked node's name.
 */
using System;
using SeltaVel.Blocks.Ai;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;

public class MissileWirelessReceiver : MissileBlockComponent
{
    public static ILocFile _locFile = Loc.GetFile("Missiles_WirelessReceiver");

    protected override int ConnectionType => 13;

    /// <summary>
    /// Same construction argument as the transmitter's data.
    /// </summary>
    public WirelessData Data { get; set; } = new WirelessData(361u);

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Channel edits run OnWirelessChannelChange so links follow the new channel.
        this.Data.Channel.SetChangeAction(new Action<int, int, ChangeFunctionCallType>(this.OnWirelessChannelChange), false, false);
    }

    protected override bool CheckAccessToFeeler(MissileFeeler Feeler) => true;

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            // Stays in the store only while the block is available; transmitters iterate this
            // store.
            this.MainConstruct.iBlockTypeStorage.MissileWirelessReceiverStore.Add(this);
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            this.MainConstruct.iBlockTypeStorage.MissileWirelessReceiverStore.Remove(this);
        }
    }

    protected override void RelinkNeighbourNodes()
    {
        // Nothing to relink while the construct is being destroyed or scrapped.
        if (this.MainConstruct.Destroyed || this.MainConstruct.IsScrapping)
        {
            return;
        }
        foreach (MissileWirelessTransmitter missileWirelessTransmitter in this.MainConstruct.iBlockTypeStorage.MissileWirelessTransmitterStore.Blocks)
        {
            // Transmitters without a node have nothing to recalculate; matching is by the raw
            // channel value.
            if (missileWirelessTransmitter.Node != null && missileWirelessTransmitter.Data.Channel.Us == this.Data.Channel.Us)
            {
                missileWirelessTransmitter.Node.RecalculationNeeded = true;
            }
        }
    }

    public override void Secondary(UnityEngine.Transform T)
    {
        GuiAbstractBase guiAbstractBase = new AiChannelSetter(this.Data, "Receiver", "receive");
        guiAbstractBase.ActivateGui(GuiActivateType.Primary);
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_RecievesWirelessly", "Receives wirelessly from missile transmitter on one of 10 channels", true)).AddStatement(_locFile.Get("TechInfo_PhysicallyConnects", "Physically connects downwards to other components to feed the signals into them.", true));
    }

    public override string GetConnectionInstructions() => _locFile.Get("ConnectionInstructions", "Ensure a missile wireless transmitter exists on the same channel.", true);

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        // Channel 0 is the off state.
        if (this.Data.Channel == 0)
        {
            tip.Add(Position.Right, _locFile.Format("Tip_WirelessOff", "<!Receiving turned off!>", Array.Empty<object>()));
        }
        else
        {
            tip.Add(Position.Right, _locFile.Format("Tip_ReceivingOn", "Receiving on <<channel {0}>>", new object[]
            {
                this.Data.Channel
            }));
        }
        // Only a linked receiver has a node whose name can be shown.
        if (this.LinkedUp)
        {
            tip.Add(Position.Right, _locFile.Format("Tip_ReceivingFrom", "Receiving wireless signals from {0}", new object[]
            {
                this.Node.Name
            }));
        }
        tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToChange", "Press <<Q>> to change wireless channel", true));
    }
}
