/*
 * Lets a cannon component own a laser targeter module and lend it to the linked firing piece.
 * ComponentStart wires the module's liveness check, position source and construct. Each feeler
 * pass assigns the module to the firing piece. While the block is available, the construct
 * scheduler calls UpdateTargetter each update, which feeds in the firing piece's projectile speed
 * before updating the module. SetParameters1 loads three offsets, the tooltip reports the module's
 * fuse time, and Q opens a UI editing the same module instance.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AdvCannonLaserTargeter : AdvCannonComponent
{
    public static ILocFile _locFile;

    static AdvCannonLaserTargeter()
    {
        _locFile = Loc.GetFile("APS_CannonLaserTargeter");
    }

    public override void ComponentStart()
    {
        // The lambda reads IsAlive at call time, so the module always sees the block's current
        // state.
        Targetter.fnIsAlive = () => IsAlive;
        Targetter.fnPosition = new PositionReturnBlock(this, PositionReturnBlockValidRequirement.Any);
        Targetter.OurC = this.MainConstruct;
    }

    public override void SetParameters1(Vector4 p)
    {
        // Vector components x, y and z map to the three offsets; w is not read.
        Targetter.AltOffsetForFuseSetting.Us = p.x;
        Targetter.OffsetTime.Us = p.y;
        Targetter.OffsetAltitude.Us = p.z;
    }

    /// <summary>
    /// Created with the instance, so SetParameters1 and ComponentStart can both write to it in
    /// whatever order they run.
    /// </summary>
    public LaserTargetterModule Targetter { get; set; } = new LaserTargetterModule(3713);

    protected override int ConnectionType { get { return AdvCannonConnectionType.ClassSpecificBlock; } }

    public override void FeelerFlowDown(AdvCannonFeeler feeler)
    {
        // An assignment, not an add: if several targeters link to one firing piece, the last one
        // reached in the pass is used.
        Node.GoverningBlock.Targetter = Targetter;
    }

    private void UpdateTargetter(ITimeStep dt)
    {
        // Node is null when unlinked, and updating is skipped. The speed is set before Update so
        // the module works with the current value.
        if (Node != null)
        {
            Targetter.OurProjectileSpeed = Node.GoverningBlock.GetSpeed();
            Targetter.Update();
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Laser Targeter", true), _locFile.Get("SpecialDescription", "Gathers time and distance information to target for use with various fuses", true));
        if (LinkedUp)
        {
            tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure the Laser Target", true));
            // FuseTimeQuote stays null until the weapon has a target; the time is shown to five
            // decimals.
            if (Targetter.FuseTimeQuote != null)
            {
                tip.Add(Position.AtStart, _locFile.Format("Tip_CurrentFuseTime", "Current fuse time is {0} seconds", Targetter.FuseTimeQuote.Variable.ToString("F5")));
            }
            else
            {
                tip.Add(Position.AtStart, _locFile.Get("Tip_NoFuseSetting", "No fuse setting time yet. Provide weapon with a target.", true));
            }
        }
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", " Connect to an APS firing piece, gauge increaser, cooler or connector.", true);
    }

    public override void Secondary(Transform T)
    {
        if (LinkedUp)
        {
            // A new UI object is created on each press, always bound to this block's module.
            new LaserTargetterUi(Targetter).ActivateGui(GuiActivateType.HidePreviousGuis);
        }
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            // Registration and store membership are added and removed together, so UpdateTargetter
            // runs only while the block is in the store.
            this.MainConstruct.SchedulerRestricted.RegisterForUpdate(UpdateTargetter);
            this.MainConstruct.iBlockTypeStorage.AdvCannonLaserTargeterStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            this.MainConstruct.SchedulerRestricted.UnregisterForUpdate(UpdateTargetter);
            this.MainConstruct.iBlockTypeStorage.AdvCannonLaserTargeterStore.Remove(this);
        }
    }
}
