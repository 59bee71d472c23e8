/*
 * Fixture that starts a run of railgun magnets. It takes connection type 8 and allows type 9 links
 * only on feelers that leave along its local forward direction. It also clears the feeler's
 * lastRailMagnetCapacityAdded flag, so the next magnet reached adds its magnet energy.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

//ncrunch: no coverage start
// ReSharper disable once CheckNamespace
// ReSharper disable once InconsistentNaming
public class AdvCannonRailgunAttachPoint : AdvCannonComponent
{
    //Localisation
    public static ILocFile _locFile;
    static AdvCannonRailgunAttachPoint() { _locFile = Loc.GetFile("APS_RailgunAttachPoint"); }

    protected override int ConnectionType => 8;

    /// <summary>
    /// This override does not call base.ComponentStart, so no base start-up runs for this piece.
    /// </summary>
    public override void ComponentStart()
    {
        //Do nothing
    }

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        base.TagFeelerConnectRules(feeler);

        // Feelers in any other direction are explicitly barred from type 9, so magnets can attach
        // only straight ahead.
        if (feeler.LocalOutDirection == Vector3i.forward) { feeler.SetConnection(9); } 
        else { feeler.SetNoConnection(9); }
    }

    public override void FeelerFlowDown(AdvCannonFeeler feeler)
    {
        feeler.lastRailMagnetCapacityAdded = false;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Railgun magnet attaching fixture"), _locFile.Get("SpecialDescription", "Allows the attachment of railgun magnets along the barrel"));
        if (LinkedUp) Node.GoverningBlock.AddToTip(tip);
    }

    public override string GetConnectionInstructions() {
        return _locFile.Get("Return_Connect", "Connect directly to an APS firing piece.");
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(_locFile.Format("TechInfo", "Each magnet adds {0} energy capacity to the railgun", AdvCannonConstants.RailMagnetEnergy));
    }
}
//ncrunch: no coverage end
