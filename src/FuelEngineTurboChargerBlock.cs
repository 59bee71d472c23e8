/*
 * Turbo charger exhaust part. During feeler flow down it looks for a live carburettor at a fixed
 * offset from itself and joins that carburettor's Turbos list. PropagateGases shares its gas
 * amount, and any pressure above the max-bonus threshold, among the other consumers in its
 * section. In the precalc pass it only adds pressure to other turbos' PrecalcPressure; otherwise
 * it adds to each consumer's new gas and pressure and to the section totals. The block joins the
 * construct's turbo node set when it becomes available and leaves it when lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Types;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class FuelEngineTurboChargerBlock : ExhaustComponent
{
    public   static    ILocFile _locFile;
  			
    /// <summary>
    /// Set only in FeelerFlowDown and read by the tooltip.
    /// </summary>
    protected  bool _connectedToCarb;

    static FuelEngineTurboChargerBlock()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("FuelEngines_Exhaust_TurboCharger");
    }

    public override bool IsTurbo
    {
        get { return true; }
    }

    /// <summary>
    /// Receives pressure shares from other turbos during precalc propagation; nothing here resets
    /// it.
    /// </summary>
    public float PrecalcPressure { get; set; }
	

    protected override int ConnectionType
    {
        get { return 4; }
    }

 			
    /// <summary>
    /// The cell one up and one forward, turned by the block's rotation; the inline variant uses one
    /// down instead.
    /// </summary>
    protected virtual Vector3i ExpectedCarbPosition
    {
        get { return this.LocalPosition + (Vector3i)(this.LocalRotation*new Vector3(0, 1, 1)); }
    }
    	


    /// <summary>
    /// Only a feeler at this block's own cell reaches the base check; all others are refused.
    /// </summary>
    protected override bool CheckAccessToFeeler(ExhaustFeeler Feeler)
    {
        if (Feeler.ArrayPoint == this.LocalPosition)
            return base.CheckAccessToFeeler(Feeler);
        return false;
    }


    public override void FeelerFlowDown(ExhaustFeeler feeler)
    {
		// Empties the section's consumer list before linking; with no section, the clear is
		// skipped.
		Section?.Consumers.Clear();

        Block block = this.GetConstructableOrSubConstructable().AllBasicsRestricted.GetBlockViaLocalPosition(this.ExpectedCarbPosition);
        // Cleared before the lookup, so a missing, dead or non-carburettor block leaves it false.
        this._connectedToCarb = false;
        FuelEngineCarbBlock resolve;

        if (block != null && block.IsAlive && (resolve = (block as FuelEngineCarbBlock)) != null)
        {
            this._connectedToCarb = true;
            // Stops duplicate entries when flow down runs more than once.
            if (!resolve.Turbos.Contains(this))
            {
                resolve.Turbos.Add(this);
            }
        }
    }

    [MainThread("Called in main thread")]
    public void PropagateGases(bool isPrecalc)
    {
		if (Section?.Consumers == null)
			return;
		
        List<ExhaustComponent> consumers = Section.Consumers;
        float pressure = (!isPrecalc ? GasPressure : PrecalcPressure);
        // Only pressure above the max-bonus threshold is passed on; at or below it the surplus is
        // 0.
        float surplusPressure = Mathf.Max(0f, pressure - FuelConstants.TurboChargerGasForMaxBonus);
        foreach (ExhaustComponent consumer in consumers)
        {
            if (consumer != this)
            {
                // Shares divide by the full count, which includes this block if it is listed. For
                // example, a count of 3 including itself, GasAmount 6 and surplus 3 give each of
                // the other two 2 gas and 1 pressure.
                float gasShare = GasAmount / consumers.Count;
                float pressureShare = surplusPressure / consumers.Count;
                // The precalc pass moves no gas, feeds only turbo consumers and leaves the section
                // untouched.
                if (isPrecalc)
                {
                    FuelEngineTurboChargerBlock resolved;
                    if ((resolved = (consumer as FuelEngineTurboChargerBlock)) != null)
                    {
                        resolved.PrecalcPressure += pressureShare;
                    }
                    continue;
                }
                consumer.NewGasAmount += gasShare;
                consumer.NewGasPressure += pressureShare;
                // The real pass also adds each share to the section's new totals.
                Section.NewGasAmount += gasShare;
                Section.NewPressure += pressureShare;
            }
        }
    }	
	

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.NodeSetsRestricted.ExhaustNodes.Turbos.Add(this);
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.NodeSetsRestricted.ExhaustNodes.Turbos.Remove(this);
        }
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to carburettor", true);
    }
	
    protected virtual void AppendTitle(ProTip tip)
    {
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Turbo Charger", true), _locFile.Get("SpecialDescription", "Attached carburettor generates extra power/fuel burned, bonus depends on amount of exhaust gases flowing through the turbo. Also provides cooling to the cylinder.", true));
    }

    protected virtual void AppendInlineText(ProTip tip, int width)
	{
        // The cylinder text depends only on whether the first cylinder exists and is alive.
        if (this.Cylinders != null && this.Cylinders.Count > 0 && this.Cylinders[0].IsAlive)
        {
            tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Get("Tip_Connected", "<<Connected to cylinder>>, helping to cool it.", true)));
        }
        else
        {
            tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Get("Tip_NoCylinderConnection", "<<No cylinder connection>>, acting as an inline turbo.", true)));
        }
	}
	
    protected override void AppendToolTip(ProTip tip)
    {
        int tipWidth = 500;
        AppendTitle(tip);
        // Without a node, the tooltip stops after the title.
        if (this.Node == null)
        {
            return;
        }
		
		AppendInlineText(tip, tipWidth);

        if (_connectedToCarb)
        {
            tip.Add(Position.Right, new ProTipSegment_Text(tipWidth, _locFile.Get("Tip_ConnectedToCarburettor", "<<Connected to carburettor>>, increasing efficiency", true)));
        }
        else
        {
            tip.Add(Position.Right, new ProTipSegment_Text(tipWidth, _locFile.Get("Tip_NotConnectedToCarburettor", "<!Not connected to a carburettor!> Connect the white top half into a carburettor", true)));
        }
        // The cap uses the fixed bonus multiplier, while the current boost uses the bonus factor
        // at the present gas pressure.
        float boostCap = FuelConstants.TurboChargerBonusMultiplier * FuelConstants.BaseFuelToPower * GameConstants.MaterialToFuelRatio;
        float currentBoost = FuelConstants.TurboChargerBonusFactor(GasPressure) * FuelConstants.BaseFuelToPower * GameConstants.MaterialToFuelRatio;
        float maxBonusPressure = FuelConstants.TurboChargerGasForMaxBonus;
        // Pressure is shown capped at the threshold, so a pressure of 1.5 times the threshold
        // reads as threshold over threshold with a full bar.
        tip.Add(Position.Right, new ProTipSegment_BarWithTextOnIt(tipWidth, _locFile.Format("Tip_ExhaustPressure", "Exhaust pressure used: {0}/{1}", Rounding.R2(Mathf.Min(GasPressure, maxBonusPressure)), Rounding.R1(maxBonusPressure)), Mathf.Min(GasPressure, maxBonusPressure) / maxBonusPressure, true));
        tip.Add(Position.Right, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_Power/FuelBoost", "Power/material boost: <<{0}>>", Rounding.R2(currentBoost))));
        tip.Add(Position.Right, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_Power/FuelBoostCap", "Power/material boost cap: <<{0}>>", Rounding.R2(boostCap))));
        if (!IsOutputting)
        {
            // Shows the same above-threshold surplus that PropagateGases shares out.
            tip.Add(Position.Right, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_PressurePassedOn", "Pressure passed on: <<{0}>>", Rounding.R2(Mathf.Max(0f, GasPressure - maxBonusPressure)))));
            if (Section != null)
            {
                AppendConsumerStats(tip, tipWidth);
            }
        }
        else
        {
            AppendExitStats(tip, tipWidth);
        }
    }
}
