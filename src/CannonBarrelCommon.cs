/*
 * Shared behaviour for CRAM barrel segments. When the connection flow reaches a segment,
 * FeelerFlowDown folds its recoil, speed and inaccuracy multipliers, length and relative mass into
 * the node's stats. It counts the segment as a barrel and makes it the latest exit. It then queues
 * its mesh, plus the decorations on its cells, into the governing block's combined mesh.
 * Subclasses tune this through the virtual multipliers and ApplySpecialModifiers, and the status
 * check and tooltip read the gathered node stats.
 */
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using System.Collections.Generic;

public class CannonBarrelCommon : CannonComponent
{
    /// <summary>
    /// Built in ComponentStart and reused on every flow; FeelerFlowDown needs it to exist.
    /// </summary>
    private MeshInfo _meshInfo;

    public static ILocFile _locFile;

    protected override int ConnectionType => 3;

    protected virtual float RecoilMultiplier => 1f;

    protected virtual float SpeedMultiplier => 1f;

    protected virtual float InaccuracyMultiplier => 1f;

    protected virtual float EffectiveLength => 0.5f;

    static CannonBarrelCommon()
    {
        _locFile = Loc.GetFile("CRAM_BarrelCommon");
    }

    public override void ComponentStart()
    {
        base.ComponentStart();
        _meshInfo = new MeshInfo(item.MaterialReference.Reference, MainConstruct.ChunkControlsRestricted);
        _meshInfo.Mesh = ChunkStuff.Mesh;
        _meshInfo.Color = new ColorReturnBlock(this);
        _meshInfo.TimeOutDelay = 1.1f;
        _meshInfo.ObjToRender = this;
    }

    public override void FeelerFlowDown(CramFeeler feeler)
    {
        // While no barrel mass has been added to the node, the speed multiplier is reset to 1
        // before multiplying; the other multipliers are not reset here.
        if ((double)Node.Stats.BarrelMass == 0.0)
        {
            Node.Stats.BarrelSpeedMultiplier = 1f;
        }
        // Multipliers compound across segments, so two segments with a 0.9 speed factor give 0.81.
        Node.Stats.BarrelRecoilMultiplier *= RecoilMultiplier;
        Node.Stats.BarrelSpeedMultiplier *= SpeedMultiplier;
        Node.Stats.BarrelInaccuracyMultiplier *= InaccuracyMultiplier;
        Node.Stats.EffectiveBarrelLength += EffectiveLength;
        // Mass is stored relative to CramConstants.BaseBarrelMass, so a weight equal to it adds 1.
        Node.Stats.BarrelMass += item.Weight / CramConstants.BaseBarrelMass;
        ApplySpecialModifiers();
        Node.Barrels++;
        // Each segment overwrites BarrelExit, so it ends up holding the last segment the flow
        // reached.
        Node.BarrelExit = this;
        _meshInfo.SetAdjPosAndRotLocalFrame(feeler.MeshMakerLocalPosition, feeler.MeshMakerLocalRotation, projectLocally: true);
        Node.GoverningBlock.MeshMaker.Add(_meshInfo);

        // Decorations are looked up on each cell the block spans, stepping along its forward axis
        // from its own position; decorations without a mesh are skipped.
        for (int i = 0; i < item.SizeInfo.ArrayPositionsUsed; i++)
        {
            bool hasDecorations = GetConstructableOrSubConstructable().DecorationsRestricted.GetDecorations(LocalPosition + LocalForward * i, out List<Decoration> decorations);
            if (hasDecorations)
            {
                foreach (Decoration decoration in decorations)
                {
                    MeshInfo meshInfo = decoration.GetMeshInfo();
                    if (meshInfo == null) continue;
                    meshInfo.SetAdjPosAndRotLocalFrameWithOrientation(feeler.MeshMakerLocalPosition, feeler.MeshMakerLocalRotation, projectLocally: true);
                    Node.GoverningBlock.MeshMaker.Add(meshInfo);
                }
            }
        }
    }

    protected virtual void ApplySpecialModifiers()
    {
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        // Warns only when linked into a cannon whose node has no pellet supply.
        if (LinkedUp && Node.Stats.TotalPerSec == 0)
        {
            updater.FlagWarning(this, _locFile.Get("Warning_NoPelletsConnected", "No pellets connected to packers available, cannon can't fire"));
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        if (!LinkedUp || Node.Stats == null)
        {
            return;
        }
        int maxLines = 500;

        string text = _locFile.Get("SpecialName", "Barrel") + ((Node == null) ? "" : Node.GoverningBlock.GetIdForName());
        tip.SetSpecial_Name(text, _locFile.Get("SpecialDescription", "Standard barrel component for the CRAM cannon"));

        // Remaining reload is clamped at 0. With a 4 s reload and 1.5 s since firing, 2.5 s remain
        // and the bar shows 1 − 2.5/4 = 37.5% full.
        float reloadRemaining = Mathf.Max(Node.GoverningBlock.ReloadTime - Node.GoverningBlock._lastFireTime.Since, 0f);
        string reloadText = ((reloadRemaining > 0f) ? _locFile.Format("String_PreparingPackers", "Preparing packers: {0}/{1} sec", Rounding.R1(reloadRemaining), Rounding.R1(Node.GoverningBlock.ReloadTime)) : _locFile.Get("String_PackersReady", "Packers ready"));
        float howFull = ((reloadRemaining > 0f) ? (1f - reloadRemaining / Node.GoverningBlock.ReloadTime) : 1f);
        tip.Add(Position.Header, new ProTipSegment_BarWithTextOnIt(maxLines, reloadText, howFull, defaultsOnEmpty: true));

        // The packed amount is supply rate × pack time, capped at MaxCapacity; 3/s over 5 s gives
        // 15. While reloading, this bar stays empty.
        float packedAmount = ((Node.Stats.TotalPerSec == 0) ? 0f : Mathf.Min(Node.Stats.TotalPerSec * Node.GoverningBlock.PackTime, Node.Stats.MaxCapacity));
        string packedText = ((reloadRemaining > 0f) ? _locFile.Get("String_Waiting", "Waiting for packers") : _locFile.Format("String_Packed", "Packed: {0}/{1}", Rounding.R0(packedAmount), Rounding.R0(Node.Stats.MaxCapacity)));
        float howFullPacked = ((reloadRemaining > 0f) ? 0f : (packedAmount / Node.Stats.MaxCapacity));
        tip.Add(Position.Header, new ProTipSegment_BarWithTextOnIt(maxLines, packedText, howFullPacked, defaultsOnEmpty: true));

        if (Node.Stats.TotalPerSec > 0)
        {
            Node.GoverningBlock.AppendBoxStats(tip, maxLines);
        }
        float detectionRange = CramConstants.DetectionRange(Node.Stats.ShellDiameter) * Node.Stats.FlashEffect;
        tip.Add(new ProTipSegment_Text(maxLines, _locFile.Format("String_DetectionRange", "Diameter: <<{0}mm>> (<<{1}m>> detection range)", Rounding.R0(1000f * Node.Stats.ShellDiameter), Rounding.R0((float)detectionRange))), Position.Header);

        RailwayGunShellStats railwayGunShellStats = null;
        if (Node.Stats.TotalPerSec > 0)
        {
            railwayGunShellStats = Node.Stats.GetStatsOfShell(Node.GoverningBlock.MinimumPackTime());
            // Reload is preparation time plus the minimum pack percentage of the maximum pack
            // time. With 2 s preparation, 10 s maximum pack and 50%, it is 7 s. Firepower is shell
            // power divided by that reload time.
            float reloadTime = Node.Stats.PrepareTime + Node.Stats.MaxPackTime * (float)Node.GoverningBlock.CramData.MinimumPackPercentage / 100f;
            float shellPower = CannonFiringPiece.GetShellPower(railwayGunShellStats);
            float firepower = shellPower / reloadTime;
            string fuseNote = "";
            if (Node.FusingBox != null)
            {
                float fuseHealthFactor = Node.FusingBox.FusingData.FuseHealthFactor;
                // The fuse note appears only when the fusing box lowers shell health below full.
                fuseNote = ((fuseHealthFactor < 1f) ? _locFile.Format("String_Reduced", "reduced to <<{0}%>> by fuses, ", Rounding.R0(100f * fuseHealthFactor)) : "");
            }
            tip.Add(new ProTipSegment_Text(maxLines, _locFile.Format("Tip_Firepower", "Firepower: <<{0}>>", Rounding.R2(firepower))), Position.Header);
            tip.Add(new ProTipSegment_Text(maxLines, _locFile.Format("Tip_ShellHealth", "Shell health: <<{0}>> ({1}<<{2}>> armor)", Rounding.R0(railwayGunShellStats.Health), fuseNote, SharedWeaponConstants.ProjectileArmor)), Position.Header);
            tip.Add(new ProTipSegment_Text(maxLines, _locFile.Format("Tip_ReloadTime", "Reload time: <<{0}s>>", Rounding.R2(reloadTime))), Position.Header);
        }
        // Recoil is zero without pellets; otherwise it comes from the amount packed in PackTime
        // and is scaled by the barrel recoil multiplier when shown.
        float recoil = ((Node.Stats.TotalPerSec > 0) ? CramConstants.Recoil(Node.GoverningBlock.PackTime * Node.Stats.TotalPerSec) : 0f);
        // With a bomb chute attached, the chute's fixed inaccuracy replaces the stat value.
        float value = (Node.BombChuteAttached ? ((float)Node.GoverningBlock.CramData.BombChuteInaccuracy) : Node.Stats.Inaccuracy);
        tip.Add(new ProTipSegment_Text(maxLines, _locFile.Format("Tip_Inaccuracy", "Inaccuracy: <<{0}°>>", Rounding.R2(value))), Position.Header);
        tip.Add(new ProTipSegment_Text(maxLines, _locFile.Format("Tip_Recoil", "Recoil: <<{0}>>", Rounding.R0(recoil * Node.Stats.BarrelRecoilMultiplier))), Position.Header);
        tip.Add(new ProTipSegment_Text(maxLines, _locFile.Format("Tip_ShellSpeed", "Shell speed: <<{0}m/s>>", Rounding.R1(Node.Stats.GetMuzzleVelocity()))), Position.Header);
        tip.Add(new ProTipSegment_Text(maxLines, _locFile.Format("Tip_BarrelRotationSpeed", "Barrel rotation speed: <<{0}°/s>>", Rounding.R2(Node.Stats.BarrelMoveSpeed))), Position.Header);
        tip.Add(new ProTipSegment_Text(maxLines, _locFile.Format("Tip_MaxBarrelElevation", "Max barrel elevation: <<{0}°>>", Rounding.R0(Node.GoverningBlock.MaxElevation))), Position.Header);
        tip.Add(new ProTipSegment_Text(maxLines, _locFile.Format("Tip_MaxBarrelAzimuth", "Max barrel azimuth: <<{0}°>>", Rounding.R0(Node.GoverningBlock.MaxAzimuth))), Position.Header);
        // Damage tips use stats for the current pack time, while the firepower and health lines
        // above use the minimum pack time.
        railwayGunShellStats = Node.Stats.GetStatsOfShell(Node.GoverningBlock.PackTime);
        if (Node.Stats.TotalPerSec > 0)
        {
            CannonFiringPiece.AppendShellDamageTips(railwayGunShellStats, tip, maxLines);
        }
        tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToInteract", "Press <<Q>> to interact with the cannon"));
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to a firing piece or another barrel segment");
    }
}
