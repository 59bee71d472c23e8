/// <summary>
/// Packer addon that, when counted into a cannon's connected-type tally, adds one to the compactor
/// count, and supplies localised tooltip and tech-info text. The static constructor loads its
/// localisation file once before any use.
/// </summary>
public class CannonAmmoBox : CannonPackerAddon
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

    static CannonAmmoBox()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("CRAM_AmmoBox");
    }

    protected override void SpecialUpdateConnectedTypeInfo(CramConnectedTypeInfo ConnectedTypeInfo)
    {
        // This block counts toward compactors in the shared tally, whatever item this class is
        // attached to.
        ConnectedTypeInfo.compactors++;
    }

    protected override void AppendSpecial(SeltaVel.Ui.Tips.ProTip tip)
    {
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Payload compactor", true), _locFile.Get("SpecialDescription", "Increases the payload capacity of the cannon's shells.", true));
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_ConnectsToLoaders", "Connects to packers", true));
    }
}
