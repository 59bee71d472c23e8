/*
 * Ammo ejector block for an APS autoloader rack. When the block is destroyed, it empties the rack
 * and launches the shells out of the construct. During feeler traversal the ejector registers
 * itself on the rack it reaches and keeps a reference to that rack. A kill state change then
 * triggers the ejection, but only when no other living ejector is registered on the same rack.
 * Subclasses can override where the shells leave and in which direction they travel.
 */
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdvAmmoEjector : AdvCannonComponent
{
    /// <summary>
    /// Loaded once by the static constructor and shared by every ejector instance for tech info,
    /// tooltip and connection text.
    /// </summary>
    public static ILocFile _locFile;

    /// <summary>
    /// The rack this ejector last joined through FeelerFlowDown; it stays null until a feeler
    /// reaches the block, and while it is null a kill ejects nothing.
    /// </summary>
    public IShellRackModel _rack;

    public float Speed { get; set; }

    static AdvAmmoEjector()
    {
        AdvAmmoEjector._locFile = Loc.GetFile("APS_AmmoEjector");
    }

    public override void ItemSet()
    {
        base.ItemSet();
        // Launch speed handed to ShellConstants.EjectShellList for every ejected shell.
        this.Speed = 50f;
    }

    protected override int ConnectionType
    {
        get => 11;
    }

    public override void FeelerFlowDown(AdvCannonFeeler feeler)
    {
        // The ejector is added to the rack's Ejectors list so that other ejectors on the rack can
        // see it as a redundant living ejector.
        feeler.lastShellRack.Ejectors.Add(this);
        this._rack = feeler.lastShellRack;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // Only a kill matters here; other state changes are passed to the base class and then
        // ignored.
        if (!change.Killed)
            return;
        this.WeveDiedSoEjectAllShells();
    }

    public virtual void WeveDiedSoEjectAllShells()
    {
        // Ejection goes ahead only if this is the last ejector on the rack, checked by counting
        // living ejectors other than this one; with two ejectors on one rack, losing the first
        // does nothing and losing the second empties the rack.
        if (this._rack == null || this._rack.Ejectors.Count(t => t.IsAlive && (Block)t != (Block)this) != 0)
            return;
        // The shell list is snapshotted before the containers are discarded, because DiscardAll
        // empties the ShellList collections being read here.
        List<ShellModel> list = this._rack.Containers.SelectMany(t => t.ShellList).ToList<ShellModel>();
        if (this._rack.LoadedShell != null)
        {
            list.Add(this._rack.LoadedShell);
            // false: the chambered shell is not registered as destroyed, because it is about to be
            // ejected as a physical shell; ClearLoadedShell also lowers the rack's ShellCount by
            // one.
            this._rack.ClearLoadedShell(false);
        }
        foreach (ShellRackPhysicalContainer container in this._rack.Containers)
            container.DiscardAll(false);
        ShellConstants.EjectShellList(list, this.WorldEjectionPoint, this.WorldEjectionDirection, this.Speed, this.MainConstruct.GunnerReward, this.GetConstructableOrSubConstructable());
    }

    public virtual Vector3 WorldEjectionPoint
    {
        // One unit behind the block's position and one unit above it, in world space.
        get => this.GameWorldPosition - this.GameWorldForwards + this.GameWorldUp;
    }

    public virtual Vector3 WorldEjectionDirection
    {
        get => this.GameWorldUp;
    }

    public override BlockTechInfo GetTechInfo()
    {
        BlockTechInfo prototype = new BlockTechInfo();
        // Each of the three statements is localised through _locFile, with the English text as the
        // fallback when the key is missing.
        prototype.AddStatement(AdvAmmoEjector._locFile.Get("TechInfo_Autoloader_Eject", "When an autoloader is destroyed any chambered shell will be ejected"));
        prototype.AddStatement(AdvAmmoEjector._locFile.Get("TechInfo_Clip_Eject", "When a clip is destroyed all shells in the clip will be ejected"));
        prototype.AddStatement(AdvAmmoEjector._locFile.Get("TechInfo_Ejector_Eject", "When an ejector is destoryed all shells in the autoloader and clip will be ejected (unless there is a second, redundant ejector)"));
        return prototype;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(AdvAmmoEjector._locFile.Get("SpecialName", "Ammo ejector"), AdvAmmoEjector._locFile.Get("SpecialDescription", "Ejects all of the ammunition when the autoloader is destroyed."));
    }

    public override string GetConnectionInstructions() => AdvAmmoEjector._locFile.Get("Return_Connect", "Connect to an APS autoloader.");
}
