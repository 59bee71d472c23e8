/*
 * A cannon component that adds one to the node's gauge increase count each time a feeler flows
 * through it. It accepts SpecialLeft connections only on its local forward and back faces. The
 * count feeds the maximum gauge in AdvCannonNode.CheckGauge.
 */
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AdvCannonGaugeIncrease : AdvCannonComponent
{
    public static ILocFile _locFile;

    static AdvCannonGaugeIncrease()
    {
        _locFile = Loc.GetFile("APS_CannonGaugeIncrease");
    }

    /// <summary>
    /// No setup is needed; all of the work happens during feeler flow.
    /// </summary>
    public override void ComponentStart()
    {
    }

    protected override int ConnectionType
    {
        get { return AdvCannonConnectionType.SpecialLeft; }
    }

    public override void FeelerFlowDown(AdvCannonFeeler feeler)
    {
        // AdvCannonNode.PriorToSendingOutFeelers zeroes this count before each pass, so every pass
        // recounts from scratch.
        Node.nGaugeIncreases++;
    }

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        base.TagFeelerConnectRules(feeler);
        // Only the forward and back faces take SpecialLeft links; the four side faces refuse them.
        if (feeler.LocalOutDirection == Vector3i.forward || feeler.LocalOutDirection == Vector3i.back)
        {
            feeler.SetConnection(AdvCannonConnectionType.SpecialLeft);
        }
        else
        {
            feeler.SetNoConnection(AdvCannonConnectionType.SpecialLeft);
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Gauge increaser", true),
            _locFile.Get("SpecialDescription", "Increases the maximum possible gauge of the cannon", true)));

        // The firing piece's own tip is added only while this block is linked to a node.
        if (LinkedUp)
        {
            Node.GoverningBlock.AddToTip(tip);
        }
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to an APS firing piece, gauge increaser or cooler.", true);
    }
}
