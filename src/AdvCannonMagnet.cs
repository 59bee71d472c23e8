/*
 * Railgun magnet piece of an advanced cannon. ComponentStart builds one mesh descriptor. Each time
 * a feeler flows down through the piece, the piece places that mesh at the feeler's local position
 * and rotation, registers it with the governing block's barrel system and adds energy capacity to
 * the node. The per-rail energy is added on every pass. The larger magnet energy is added only
 * while the feeler's lastRailMagnetCapacityAdded flag is clear, and AdvCannonRailgunAttachPoint
 * resets that flag.
 */
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
// ReSharper disable InconsistentNaming

public class AdvCannonMagnet : AdvCannonComponent
{
    //Localisation
    public static ILocFile _locFile;
    static AdvCannonMagnet() { _locFile = Loc.GetFile("APS_RailgunMagnet"); }

    private MeshInfo _meshInfo;

    /// <summary>
    /// Type 9 is the connection that AdvCannonRailgunAttachPoint opens only on feelers leaving
    /// along its local forward direction.
    /// </summary>
    protected override int ConnectionType => 9;

    public override void ComponentStart()
    {
        base.ComponentStart();

        // _meshInfo is created here and dereferenced in FeelerFlowDown, so ComponentStart must run
        // before any feeler flows down.
        _meshInfo = new MeshInfo(item.MaterialReference.Reference, MainConstruct.ChunkControlsRestricted)
        {
            Mesh = ChunkStuff.Mesh,
            Color = new ColorReturnBlock(this),
            TimeOutDelay = 1.1f,
            ObjToRender = this
        };
    }

    public override void FeelerFlowDown(AdvCannonFeeler feeler)
    {
        _meshInfo.SetAdjPosAndRotLocalFrameWithOrientation(feeler.MeshMakerLocalPosition, feeler.MeshMakerLocalRotation);
        Node.GoverningBlock.BarrelSystem.AddToSecondarySystem(_meshInfo);
        Node.RailgunCapacity += AdvCannonConstants.RailBarrelRailEnergy;
        // Once a magnet on this feeler has set the flag, later magnets add only
        // RailBarrelRailEnergy.
        if (feeler.lastRailMagnetCapacityAdded) return;
        Node.RailgunCapacity += AdvCannonConstants.RailMagnetEnergy;
        feeler.lastRailMagnetCapacityAdded = true;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Railgun magnet"), _locFile.Get("SpecialDescription", "Increases the energy capacity of the railgun"));
        if (LinkedUp) Node.GoverningBlock.AddToTip(tip);
    }

    public override string GetConnectionInstructions() {
        return _locFile.Get("Return_Connect", "Connect directly to a railgun magnet attaching fixture or connected railgun magnet.");
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(_locFile.Format("TechInfo","Each rail adds {0} energy capacity to the railgun", AdvCannonConstants.RailBarrelRailEnergy));
    }
}
