using System;
using System.Linq;
using UnityEngine;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Logger;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Timing;
using SeltaVel.Blocks.FuelEngines.Helper_classes;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Localisation;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Intersections;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Modding.Types;


/// <summary>
/// This object is responsible for taking the power (specified as the 'maxRpm' which is anti-used) and then creating the power from
/// fuel using a non uniform 2d lookup table as the source of power.
/// </summary>
public class FuelPowerCreator : PowerCreator
{
    private readonly FuelEngineOutputLookup NoHeatPowerLookup;

    /// <summary>
    /// Ranges from 0 to 1 where 1 means max idle power of engines
    /// </summary>
    private VarFloatClamp _maxRpm { get; }

    public override float MaxRpm
    {
        get { return _maxRpm.Us; }
    }

    /// <summary>
    /// Gets the maximum RPM in whole percent. Ranges from 0 to 100 where 100 means max idle power of engines
    /// </summary>
    private int MaxRpmPercent
    {
        // Example: a clamp value of 0.456 rounds to 46.
        get { return Mathf.RoundToInt(100f*_maxRpm); }
    }

    public override float MaxFuelUse { get; set; }

    /// <summary>
    /// This is just a lookup, not a good way to do this, but the old system doesn't allow individual engines to be dynamically manipulated so it'll do (this is the source of 'fuel rationing')
    /// </summary>
    public float RelativeRpm { get; set; }

    /// <summary>
    /// This is a way of showing tail heat an afterburner effect. Just used for engine audio, nothing else.
    /// </summary>
    public float HeatOutputFactor { get; set; }

    /// <summary>
    /// The minimum priority requested by the engines we're part of. This is used to cut back the priority when all requesting engines are off.
    /// </summary>
    public int RequestMinFuelPrio { get; set; }

    public FuelPowerCreator(FuelEngineNode node, Func<int> fnGetPriority, Action<int> fnSetPriority, VarFloatClamp maxRpm) : base(node, PowerCreatorType.Fuel, fnGetPriority, fnSetPriority)
    {
        NoHeatPowerLookup = node.NoHeatPowerLookup;
        HeatOutputFactor = 1f;
        _maxRpm = maxRpm;
    }

    /// <summary>
    /// Scales fuel received this tick against the full per-tick demand, MaxFuelUse times the fixed
    /// delta time. Zero demand gives zero power instead of dividing by zero.
    /// </summary>
    public float NoHeatMaxPowerAtPriority(int zeroIndexedPriority, float fuelAllocated)
    {
        // The proportion of the fuels desired that we actually got. This is really what 'power' depends on.
        var percentAllocated = MaxFuelUse == 0f ? 0f : Mathf.Clamp01(fuelAllocated/(MaxFuelUse*GameTimer.Instance.FixedDeltaTimeCache));
        if (percentAllocated == 0f) return 0f;
        // Full or excess allocation reads the last slot of this priority's block, the 100% value.
        if (percentAllocated >= 1f) return NoHeatPowerLookup.Get(100*zeroIndexedPriority + 99);

        // Otherwise we need to lookup adjacent values in the lookup and interpolate
        var indexTimes100 = 100f*percentAllocated;
        // Each priority owns 100 lookup slots: slot 100*priority + k - 1 holds power at k percent.
        // Example: 37.4% at priority 1 reads slots 136 and 137 and blends them 0.4 of the way.
        var low = Mathf.FloorToInt(indexTimes100);
        var high = Mathf.CeilToInt(indexTimes100);
        var interpolant = indexTimes100 - low;
        // Below 1% there is no slot for 0%, so the lower end is taken as zero power.
        var valLow = low == 0 ? 0f : NoHeatPowerLookup.Get(100*zeroIndexedPriority + low - 1);
        var valHigh = NoHeatPowerLookup.Get(100*zeroIndexedPriority + high - 1);
        return valLow + interpolant*(valHigh - valLow);
    }

    public override float MaxPowerAtPriority(int zeroIndexedPriority, float fuelAllocated)
    {
        return HeatOutputFactor*NoHeatMaxPowerAtPriority(zeroIndexedPriority, fuelAllocated);
        
    }

    /// <summary>
    /// Gets the power at the given priority according to the demand. This could be a weighted sum (more complex)
    /// </summary>
    public float PowerAtDemand(int zeroIndexedPriority, int demandPercent)
    {
        // The demand is capped by MaxRpmPercent, so the rationing setting limits power. A result
        // of 0 percent would read the slot before this priority's block, so callers are expected
        // to pass at least 1.
        return HeatOutputFactor*NoHeatPowerLookup.Get(100*zeroIndexedPriority + Mathf.Min(MaxRpmPercent, demandPercent) - 1);
    }

    public override int Priority
    {
        // Whatever the stored priority is, only -1, 0 or 1 is reported.
        get { return Clamping.Clamp(_fnGetPriority(), -1, 1); }
        set
        {
            _fnSetPriority(value);
            // The owning sorted list is told of the change so it can re-sort, and only if the
            // creator sits in one.
            ParentSortedList?.Updated();
        }
    }
    
    /// <summary>
    /// Free memory
    /// </summary>
    public FuelPowerCreator CleanUp()
    {
        User = null;
        fnEstimateMaximumPowerOutput = null;
        fnCreatePower = null;
        return null;
    }
}
