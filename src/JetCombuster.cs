/*
 * Defines a jet combustion chamber part. During feeler flow it registers itself with its node, and
 * when connections are scanned it stores how many fuel injectors and auxiliary combusters are
 * attached. The tooltip turns those counts into bonus fractions, scaled by an addon efficiency
 * that depends on whether the governing block is the small version. It then shows thrust and
 * material use with and without addons, followed by a per-addon breakdown. The stats need a node;
 * without one only the name and description appear.
 */
using SeltaVel;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class JetCombuster : JetComponent
{
    /// <summary>
    /// Filled by SeeConnections from the connection scan and read only by the tooltip here.
    /// </summary>
    public int FuelInjectors { get; protected set; }

    public int AuxCombusters { get; protected set; }

    public override void FeelerFlowDown(JetFeeler feeler)
    {
        Node.AddCombuster(this);
    }

    public override void SeeConnections(CustomJetConnectedTypeInfo connectedTypeInfo)
    {
        FuelInjectors = connectedTypeInfo.fuelInjectors;
        AuxCombusters = connectedTypeInfo.auxCombusters;
    }

    /// <summary>
    /// Connection category code for this part; the compressor in this codebase returns 1.
    /// </summary>
    protected override int ConnectionType
    {
        get
        {
            return 2;
        }
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to the controller or to compressors, exhausts or other combustion chambers", true);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        int width = 500;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Jet combustion chamber", true), _locFile.Get("SpecialDescription", "Burns fuel to create thrust.", true));
        // Before the part belongs to a node there are no stats to show, so the tooltip stops after
        // the name.
        if (Node == null)
        {
            return;
        }
        Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
        float combusterBonus = 0f;
        float injectorThrustBonus = 0f;
        float injectorFuelBonus = 0f;
        // Large and small jets use different per-addon efficiencies, and both bonus kinds below
        // use the same one.
        float addonEfficiency = (!Node.GoverningBlock.IsSmallVersion) ? CustomJetConstants.AddonEfficiency : CustomJetConstants.SmallAddonEfficiency;
        if (AuxCombusters > 0)
        {
            // For example, 2 auxiliary combusters at an efficiency of 0.1 give 0.2, which adds 20%
            // to both thrust and material use.
            combusterBonus = (float)AuxCombusters * addonEfficiency;
        }
        if (FuelInjectors > 0)
        {
            // Injectors use separate thrust and fuel factors, so their thrust gain and fuel cost
            // can differ.
            injectorThrustBonus = (float)FuelInjectors * addonEfficiency * CustomJetConstants.InjectorThrustFactor;
            injectorFuelBonus = (float)FuelInjectors * addonEfficiency * CustomJetConstants.InjectorFuelFactor;
        }
        // Combuster addons count toward both totals, while injectors contribute their own thrust
        // and fuel parts.
        float thrustBonus = combusterBonus + injectorThrustBonus;
        float fuelBonus = combusterBonus + injectorFuelBonus;
        // The "without addons" suffixes appear only when the matching bonus is positive.
        string thrustSuffix = (thrustBonus <= 0f) ? "" : _locFile.Format("String_WithoutAddons", " (<<{0}>> without addons)", Rounding.R0(Node.BaseThrust));
        string fuelSuffix = (fuelBonus <= 0f) ? "" : _locFile.Format("String_WithoutAddons2", " (<<{0}/s>> without addons)", Rounding.R2(Node.BaseMaterialPerSec));
        // Shown values are base × (1 + bonus). For example, a base thrust of 1000 with a bonus of
        // 0.2 shows 1200 and a suffix of 1000.
        tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_Thrust", "Thrust: <<{0}>>{1}", Rounding.R1((1f + thrustBonus) * Node.BaseThrust), thrustSuffix)), Position.Auto);
        tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_MaterialUse", "Material use: <<{0}/s>>{1}", Rounding.R2((1f + fuelBonus) * Node.BaseMaterialPerSec), fuelSuffix)), Position.Auto);
        if (combusterBonus > 0f)
        {
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_CombusterAddons", "Combuster addons: <<{0}>> (<<+{1}>> thrust, <<+{2}>> mat/s)", AuxCombusters, Rounding.R0(Node.BaseThrust * combusterBonus), Rounding.R1(Node.BaseMaterialPerSec * combusterBonus))), Position.Auto);
        }
        // Checks the thrust part only, so the injector line appears whenever there is at least one
        // injector.
        if (injectorThrustBonus > 0f)
        {
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_InjectorAddons", "Injector addons: <<{0}>> (<<+{1}>> thrust, <<+{2}>> mat/s)", FuelInjectors, Rounding.R0(Node.BaseThrust * injectorThrustBonus), Rounding.R1(Node.BaseMaterialPerSec * injectorFuelBonus))), Position.Auto);
        }
        Node.GoverningBlock.AppendCompressionStats(tip, width);
    }

    /// <summary>
    /// Runs the base tagging first, then UntagMainParts on the same feeler.
    /// </summary>
    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        base.TagFeelerConnectRules(feeler);
        UntagMainParts(feeler);
    }

    public static ILocFile _locFile = Loc.GetFile("CJE_Combuster");
}
