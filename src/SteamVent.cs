/*
 * Turns a pipe piece into a vent: it carries its own exhaust, reports itself as a Vent part and
 * opens a settings window on the secondary action. The exhaust reads the node's pressure and the
 * stored threshold through callbacks, so later changes to either apply without rebuilding it. The
 * tooltip shows pressure, threshold, output and open state.
 */
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class SteamVent : SteamPipe
{
    public static ILocFile _locFile = Loc.GetFile("Steam_Vent");

    public SteamVentData Data { get; set; } = new SteamVentData(1u);

    protected override bool IntegratedExhaust
    {
        get { return true; }
    }

    public override SteamPartType PartType
    {
        get { return SteamPartType.Vent; }
    }

    public override void ComponentStart()
    {
        base.ComponentStart();
        // The exhaust sits one unit ahead along the vent's forward axis. Its threshold is the 0 to
        // 1 setting times 10, so 0.35 becomes 3.5; pressure reads as 0 while the vent has no node.
        Exhaust = new SteamExhaust(LocalPosition + LocalForward, LocalForward, SteamPartType.Vent,
            () => Node?.Pressure ?? 0f, () => Data.VentAbovePressure * 10f);
    }

    public override void FeelerFlowDown(SteamPipeFeeler feeler)
    {
        // After the base call, the exhaust is registered on the node both as a consumer and as an
        // exhaust; with no node nothing is registered.
        base.FeelerFlowDown(feeler);
        Node?.Consumers.Add(Exhaust);
        Node?.Exhausts.Add(Exhaust);
    }

    public override void Secondary(Transform T)
    {
        new SteamVentUi(this).ActivateGui();
    }

    protected override void AppendToolTip(ProTip tip)
    {
        tip.SetSpecial_Name(item.DisplayName.ToString(), item.Description.ToString());
        // Without a node, the tip shows only the name and description.
        if (Node == null) {
            return;
        }
        SteamSharedUiHelper.AppendPipePressureBar(tip, Node);
        // The threshold row appears only for a non-zero setting and uses the same ×10 scale as the
        // exhaust.
        if (Data.VentAbovePressure > 0f) {
            tip.Add(Position.left, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth,
                _locFile.Get("Tip_MinPressure", "Vent above pressure:"), (Data.VentAbovePressure * 10f).R1()));
        }
        SteamSharedUiHelper.AppendExhaustOutput(tip, Exhaust);
        SteamSharedUiHelper.AppendOpenClosedStatus(tip, Exhaust.Output > 0);
        tip.SetSpecial_Interaction(_locFile.Get("Tip_QToSetVentPressureStats", "Press <<Q>> to configure minimum pressure"));
    }
}
