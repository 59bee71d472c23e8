/*
 * Defines a jet compressor part. During feeler flow it registers itself with its node, and when
 * connections are scanned it records how many auxiliary compressors are attached. Its tooltip
 * shows the node's compression bonus efficiency, derived from the node's compression and
 * combustion, as a percentage. It adds an addon line when any auxiliary compressors are present.
 */
using SeltaVel;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class JetCompressor : JetComponent
{
    public int AuxCompressors { get; protected set; }

    public override void FeelerFlowDown(JetFeeler feeler)
    {
        Node.AddCompressor(this);
    }

    public override void SeeConnections(CustomJetConnectedTypeInfo connectedTypeInfo)
    {
        AuxCompressors = connectedTypeInfo.auxCompressors;
    }

    protected override int ConnectionType
    {
        get
        {
            return 1;
        }
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to combustion chambers, other compressors or the intake", true);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        int width = 400;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Jet compressor", true), _locFile.Get("SpecialDescription", "Compresses the air for a more efficient fuel burn.", true));
        // Without a node only the name and description are shown.
        if (Node == null)
        {
            return;
        }
        Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
        float compressionEfficiency = CustomJetConstants.GetCompressionEfficiency(Node.Compression, Node.Combustion);
        // The efficiency is a fraction, so it is multiplied by 100 and shown to one decimal place.
        tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_CompressionBonusEfficiency", "Compression bonus efficiency: <<{0}%>>", Rounding.R1(100f * compressionEfficiency))), Position.Auto);
        if (AuxCompressors > 0)
        {
            float addonEfficiency = (!Node.GoverningBlock.IsSmallVersion) ? CustomJetConstants.AddonEfficiency : CustomJetConstants.SmallAddonEfficiency;
            // The addon bonus is 100 × count × addon efficiency, rounded to a whole percent. For
            // example, 3 addons at 0.05 show 15%.
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_CompressorAddons", "Compressor addons: <<{0}>> (<<{1}%>> bonus)", AuxCompressors, Rounding.R0((float)(100 * AuxCompressors) * addonEfficiency))), Position.Auto);
        }
        Node.GoverningBlock.AppendCompressionStats(tip, width);
    }

    /// <summary>
    /// Runs the base tagging first, then UntagMainParts on the feeler.
    /// </summary>
    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        base.TagFeelerConnectRules(feeler);
        UntagMainParts(feeler);
    }

    public static ILocFile _locFile = Loc.GetFile("CJE_Compressor");
}
