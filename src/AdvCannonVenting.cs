/*
 * A cooling vent component that adds one to the firing piece's barrel cooler count on each feeler
 * pass. Like the gauge increaser, it accepts SpecialLeft links only on its local forward and back
 * faces.
 */
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class AdvCannonVenting : AdvCannonComponent
{
    public static ILocFile _locFile;

    static AdvCannonVenting()
    {
        _locFile = Loc.GetFile("APS_CannonVenting");
    }

    protected override int ConnectionType { get { return AdvCannonConnectionType.SpecialLeft; } }

    public override void FeelerFlowDown(AdvCannonFeeler feeler)
    {
        // AdvCannonNode zeroes Coolers before the pass and calls BarrelSystem.Updated after it, so
        // the count is rebuilt each time.
        Node.GoverningBlock.BarrelSystem.Coolers++;
    }

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        base.TagFeelerConnectRules(feeler);
        // The side faces refuse SpecialLeft links, so vents chain only along the barrel axis.
        if (feeler.LocalOutDirection == Vector3i.back || feeler.LocalOutDirection == Vector3i.forward)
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
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Cooling Vents", true), _locFile.Get("SpecialDescription", "Cools the barrels after firing and reduces the time before the next shot can be taken", true));
        // The firing piece's tip is shown only while this vent is linked.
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
