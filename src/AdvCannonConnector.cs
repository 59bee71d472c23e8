/*
 * A connector block that adds only a tooltip, connection instructions and its own connection type
 * to the shared APS component behaviour; linked connectors also show the firing piece's tip
 * details.
 */
using SeltaVel.Core.Networking;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class AdvCannonConnector : AdvCannonComponent
{
    public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("APS_CannonConnector");

    protected override int ConnectionType
    {
        // Connection type 4, compared with 6 for barrels and mantlets.
        get {return 4;}
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Script,
            new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Cannon connector"),
            _locFile.Get("SpecialDescription", "Optional component of the APS system that helps to connect parts together")));

        if (LinkedUp)
        {
            Node.GoverningBlock.AddToTip(tip);
        }
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to an APS gauge increaser or cooler.");
    }
}
