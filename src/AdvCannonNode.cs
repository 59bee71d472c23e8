/*
 * Gathers totals from the cannon components connected to one firing piece during a feeler pass,
 * then applies them. PriorToSendingOutFeelers zeroes every counter and the cooler count, and
 * resets the barrel system. It also clears the racks (detaching their intakes) and seeds them with
 * the firing piece's own rack. Components add to the totals as feelers flow through them.
 * AfterSendingOutFeelers then finishes the racks, recomputes the gauge, updates the barrels, drops
 * racks of the wrong gauge and passes the recoil absorber values on. On the first pass only, rail
 * energy and recoil reduction start at full capacity.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Weapons;
using SeltaVel.Ui.Displayer;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdvCannonNode : GovernedNode<AdvCannonFiringPiece>
{
    public int nGaugeIncreases;
    public int nRailgunFixtures;

    public float RailgunCapacity;
    public float RailgunCharging;

    public float HydraulicCapacity;
    public float HydraulicRefresh;

    /// <summary>
    /// True unless a forced gauge exceeds the limit set by the gauge increasers.
    /// </summary>
    public bool HasEnoughGaugeIncreases = true;

    public float ShellDiameter { get; private set; }

    public ShellRackCollection ShellRacks = new ShellRackCollection();

    /// <summary>
    /// Only the first AfterSendingOutFeelers fills rail energy and recoil reduction; later passes
    /// leave the current values alone.
    /// </summary>
    private bool FirstLoaded = true;
    public List<AdvCannonAmmoIntake> intakes = new List<AdvCannonAmmoIntake>();

    public AdvCannonNode(AllConstruct C, AdvCannonFiringPiece B) : base(C, 1400, B)
    {
    }

    protected override void OnNodeDestroy()
    {

    }

    public override void PriorToSendingOutFeelers()
    {
        this.nGaugeIncreases = 0;

        this.nRailgunFixtures = 0;
        this.RailgunCharging = 0f;
        this.RailgunCapacity = 0f;

        this.HydraulicCapacity = 0f;
        this.HydraulicRefresh = 0f;

        this.GoverningBlock.BarrelSystem.Coolers = 0;
        this.GoverningBlock.BarrelSystem.ClearBeforeReAdd();

        for (int i = 0; i < ShellRacks.Racks.Count; i++)
        {
            // Intakes are detached from every rack before the racks are dropped, so a discarded
            // rack no longer lists them.
            ShellRacks.Racks[i].Intakes.Clear();
        }
        this.ShellRacks.Clear();
        // Each pass starts with the firing piece's own rack, the same one the node set gives each
        // feeler as its last rack.
        this.ShellRacks.Add(this.GoverningBlock.ShellRackModel);

        intakes.Clear();
    }

    public override void AfterSendingOutFeelers()
    {
        // Racks must finish before the gauge is checked, and the gauge must be known before the
        // barrels update and wrong-gauge racks are removed.
        this.ShellRacks.FeelingDone();
        this.CheckGauge();
        this.GoverningBlock.BarrelSystem.Updated();
        this.ShellRacks.ClearAllOfWrongGauge(this.ShellDiameter);
        this.GoverningBlock.SetRecoilAbsorbers(this.HydraulicCapacity, this.HydraulicRefresh);

        if (FirstLoaded)
        {
            this.GoverningBlock._railEnergy = RailgunCapacity;
            this.GoverningBlock._recoilReduction = HydraulicCapacity;
            FirstLoaded = false;
        }
    }

    public void CheckGauge()
    {
        if (GoverningBlock.BarrelSystem == null)
            return;

        bool forceGauge = GoverningBlock.Data.ForceDesiredGauge.Us;

        // The BiAM result is capped at 0.5 before it is scaled by the barrel and shell factor.
        var maxGauge = Mathf.Min(0.5f, Adjustments.BiAM(0.06f, nGaugeIncreases, 0.06f, 0.98f)) * GoverningBlock.BarrelSystem.GetBarrelAndShellScaleFactor();

        var oldShellDiameter = ShellDiameter;
        if (!forceGauge)
        {
            // Unforced, the desired gauge is clamped down to the maximum; forced, it is taken as
            // it stands.
            ShellDiameter = Mathf.Min(maxGauge, GoverningBlock.Data.DesiredGauge.Us);
        }
        else
        {
            ShellDiameter = GoverningBlock.Data.DesiredGauge.Us;
        }

        // The 0.001 tolerance absorbs float error. For example, a max of 0.3 with a forced 0.3005
        // still counts as enough, since 0.3 >= 0.2995.
        this.HasEnoughGaugeIncreases = !forceGauge || maxGauge >= (ShellDiameter - 0.001f);

        // The barrels get the smaller value. For example, max 0.2 with a forced 0.3 gives
        // ShellDiameter 0.3, barrels 0.2 and HasEnoughGaugeIncreases false.
        maxGauge = Mathf.Min(maxGauge, ShellDiameter);
        GoverningBlock.BarrelSystem.ShellDiameter = maxGauge;

        // Racks are cleared here only when the diameter actually changed; AfterSendingOutFeelers
        // clears them again regardless.
        if (oldShellDiameter != ShellDiameter)
        {
            ShellRacks.ClearAllOfWrongGauge(this.ShellDiameter);
        }
    }
}
