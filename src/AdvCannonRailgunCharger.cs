/*
 * Railgun charger piece: every feeler flow through it adds RailChargerEnergy to the node's
 * RailgunCharging total, and its tech info reports that same constant as a recharge rate per
 * second.
 */
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
// ReSharper disable InconsistentNaming

public class AdvCannonRailgunCharger : AdvCannonComponent
{
    //Localisation
    public static ILocFile _locFile;
    static AdvCannonRailgunCharger() { _locFile = Loc.GetFile("APS_RailgunCharger"); }

    /// <summary>
    /// Uses connection type 0, unlike the 8 and 9 used by the magnet fixture and the magnets.
    /// </summary>
    protected override int ConnectionType => 0;

    public override void FeelerFlowDown(AdvCannonFeeler feeler)
    {
        // The addition is cumulative, so N calls add N times RailChargerEnergy.
        Node.RailgunCharging += AdvCannonConstants.RailChargerEnergy;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Barrel, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Railgun charger"), _locFile.Get("SpecialDescription", "Increases the energy recharge rate of railguns")));
        if (LinkedUp) Node.GoverningBlock.AddToTip(tip);
    }

    public override string GetConnectionInstructions() {
        return _locFile.Get("Return_Connect", "Connect to gauge increases, coolers or connectors.");
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(_locFile.Format("TechInfo", "Recharge rate: {0} energy/sec", AdvCannonConstants.RailChargerEnergy));
    }
}
