/*
 * Sail component with connection type 0. When a feeler reaches it, it reports its local position
 * so the sail node can grow mast height or boom length. Its info-only tooltip notes whether it is
 * linked to a node.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;

public class SailAttachment : SailComponent
{

    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
    static SailAttachment()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("Sails_Attachment");
    }
    protected override int ConnectionType
    {
        get
        {
            return 0;
        }
    }

    public override void FeelerFlowDown(SailFeeler feeler)
    {
        // The report only enlarges the node's dimensions and never shrinks them.
        Node.ReportSailAttachment(LocalPosition);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        if(Node != null)
        {
            tip.Add(Position.main, _locFile.Get("Return_Connected", "Connected to a sail block"));
        }

        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Sail attachment"), _locFile.Get("SpecialDescription", "Extends the sail area from the sail main block either horizontally or vertically"));
        tip.InfoOnly = true;
    }
    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", " Connect to a sail block.");
    }
}
