/*
 * A mainframe card that adds processing power to its node whenever a feeler flows down to it, and
 * describes itself in its tooltip and tech info.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class AiGPPCard : AIComponent
{
    #region locfile

    public new static ILocFile _locFile = Loc.GetFile("AI_Cards_GPP");

    #endregion

    #region connection

    protected override int ConnectionType => 6;

    #endregion

    #region registration

    public override void FeelerFlowDown(AiFeeler feeler)
    {
        // Increments rather than assigns, so each card reached adds one unit, the figure the tech
        // info reports.
        Node.GppPower++;
    }

    #endregion

    #region tooltip

    protected override void AppendToolTip(ProTip tip)
    {
        tip.SetSpecial(UniqueTipType.FunctionDescription,
                       new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "General Purpose Processing Card", true), _locFile.Get("SpecialDescription", "Provides the processing power to run the detection equipment connected to the mainframe", true)));

        // The common lines need a node, so an unconnected card shows only its description.
        if (Node != null)
        {
            AppendCommonLines(tip);
        }
    }

    #endregion

    #region techinfo

    public override BlockTechInfo GetTechInfo() => new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_ProcessingPowerUnits", "Processing power units:", true), "1");

    #endregion
}
