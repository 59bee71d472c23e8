/*
 * Runs one boiler block in the steam network. It holds steam up to its Size's BoilerCapacity and
 * joins a feeler's boiler node only when that node uses the very same Size object. As the feeler
 * flows down, it adds its burn rate to the node. The status check reports a missing steam pipe
 * when the node has no connections. Secondary opens the governing block's boiler UI, and the
 * tooltip shows boiler data only once a node is attached.
 */
using UnityEngine;

using SeltaVel.Blocks;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Common.MovingParts.Axes.Parts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets;
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.Common.StatusChecking;

public class SteamBoiler : SteamStorageNodeComponent<SteamBoilerNode, SteamBoilerFeeler, SteamBoilerConnectedTypeInfo>
{
    protected new static ILocFile _locFile;

    protected override int ConnectionType
    {
        get
        {
            return 0;
        }
    }

    public override SteamPartType PartType
    {
        get
        {
            return SteamPartType.Boiler;
        }
    }

    protected override float ComponentSteamCapacity
    {
        get
        {
            return Size.BoilerCapacity;
        }
    }

    protected override bool CheckAccessToFeeler(SteamBoilerFeeler feeler)
    {
        // ReferenceEquals compares object identity, so a node built around a different Size
        // instance is refused even if its values match. The base checks run only after the node
        // and size pass.
        if (feeler.Node == null || !ReferenceEquals(feeler.Node.Size, this.Size))
            return false;
        return base.CheckAccessToFeeler(feeler);
    }

    public override void FeelerFlowDown(SteamBoilerFeeler feeler)
    {
        base.FeelerFlowDown(feeler);
        // Rates add onto whatever the node already holds, so three boilers with BoilerMatPerSec 2
        // raise MaxMatPerSec by 6. The base flow-down runs first.
        feeler.Node.MaxMatPerSec += this.Size.BoilerMatPerSec;
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        // The error needs an attached node; an unattached boiler raises only the base class's
        // flags.
        if (this.Node != null && this.Node.Connections.Count == 0)
            updater.FlagError((IFlagState)this, SteamBoiler._locFile.Get("Error_NoSteamPipe", "Boiling chamber has no steam pipe connected on the end", true));
    }

    public override BlockTechInfo GetTechInfo()
    {
        return base.GetTechInfo().AddSpec(SteamBoiler._locFile.Get("Storage_MaxMaterialsBurned", "Max materials burned/s", true), (object)this.Size.BoilerMatPerSec);
    }

    public override string GetConnectionInstructions()
    {
        return SteamBoiler._locFile.Get("Return_Connect", " Connect to a steam controller or another boiler that is connected.", true);
    }

    public override void Secondary(Transform T)
    {
        // Leaves when either Node or its GoverningBlock is null, compared through Block's equality
        // operator, so the UI always has a governing block.
        if (!((Block)this.Node?.GoverningBlock != (Block)null))
            return;
        new SteamBoilerUi(this.Node.GoverningBlock).ActivateGui(GuiActivateType.ThroughGrabber);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        // Node?. guards the Node itself, and GoverningBlock?. guards a node whose GoverningBlock
        // is null.
        tip.SetSpecial_Name(this.item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(this.Node?.GoverningBlock?.Stats), this.item.Description.ToString());
        // With no node there is nothing to describe, so the tip is marked info-only and the
        // settings prompt is left out.
        if (this.Node == null)
        {
            tip.InfoOnly = true;
        }
        else
        {
            SteamSharedUiHelper.AppendBoilerData(tip, this.Node);
            SteamSharedUiHelper.AppendQToBoilerSettingsPrompt(tip);
        }
    }

    static SteamBoiler()
    {
        // The static constructor loads the localisation file once, before any member uses
        // _locFile.
        SteamBoiler._locFile = Loc.GetFile("Steam_Boiler");
    }
}
