/*
 * Missile transmitter block that carries missile feelers wirelessly to every receiver on the same
 * main construct and channel. It lists itself in the construct's transmitter store while
 * available. During a feeler spread, when its channel is not 0, it tags the feeler, marks itself
 * as the propagating block and continues the spread from each matching receiver. Q opens the
 * channel picker, and the tooltip shows the channel or that transmission is off.
 */
using System;
using SeltaVel.Blocks.Ai;
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;

public class MissileWirelessTransmitter : MissileBlockComponent
{
    public static ILocFile _locFile = Loc.GetFile("Missiles_WirelessTransmitter");

    /// <summary>
    /// Same construction argument as the receiver's data.
    /// </summary>
    public WirelessData Data { get; set; } = new WirelessData(361u);

    protected override int ConnectionType => 2;

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Channel edits run OnWirelessChannelChange so links follow the new channel.
        this.Data.Channel.SetChangeAction(new Action<int, int, ChangeFunctionCallType>(this.OnWirelessChannelChange), false, false);
    }

    protected override void OptionalFeelerSpread(IStack<ICall<MissileNode, MissileFeeler, MissileConnectedTypeInfo>> stack, MissileFeeler feeler)
    {
        // Channel 0 means transmission is off, so no receiver is reached.
        if (this.Data.Channel != 0)
        {
            foreach (MissileWirelessReceiver missileWirelessReceiver in this.MainConstruct.iBlockTypeStorage.MissileWirelessReceiverStore.Blocks)
            {
                if (missileWirelessReceiver.Data.Channel.Us == this.Data.Channel.Us)
                {
                    // The same feeler is tagged and handed to each matching receiver in turn,
                    // continuing the spread from that receiver.
                    this.TagFeelerConnectRules(feeler);
                    feeler.propagatingBlock = this;
                    missileWirelessReceiver.SpreadFeelers(stack, feeler);
                }
            }
        }
    }

    public override void Secondary(UnityEngine.Transform T)
    {
        GuiAbstractBase guiAbstractBase = new AiChannelSetter(this.Data, "Transmit", "transmit");
        guiAbstractBase.ActivateGui(GuiActivateType.Primary);
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_Transmits", "Transmits on one of 10 channels", true)).AddStatement(_locFile.Get("TechInfo_PhysicallyConnects", "Physically connects from below so place on top of a missile controller or connector", true));
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        if (this.Data.Channel == 0)
        {
            tip.Add(Position.Right, _locFile.Format("Tip_TransmissionOff", "<!Transmission turned off!>", Array.Empty<object>()));
        }
        else
        {
            tip.Add(Position.Right, _locFile.Format("Tip_TransmissionOn", "Transmitting on <<channel {0}>>", new object[]
            {
                this.Data.Channel
            }));
        }
        tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToChange", "Press <<Q>> to change wireless channel", true));
    }

    public override string GetConnectionInstructions() => _locFile.Get("ConnectionInstructions", "Place onto a missile controller or missile connector", true);

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            // The store lets receivers find this transmitter when they request a relink.
            this.MainConstruct.iBlockTypeStorage.MissileWirelessTransmitterStore.Add(this);
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            this.MainConstruct.iBlockTypeStorage.MissileWirelessTransmitterStore.Remove(this);
        }
    }
}
