using UnityEngine;

/// <summary>
/// Stores data about the construct, totalled over all refinery parts on it.
/// </summary>
public class FuelRefineryNode : GovernedNode<FuelRefineryStill>
{
    public float MaterialsProcessedPerSec { get; private set; }
    /// <summary>
    /// Example: 10 materials per second at 0.8 efficiency gives 8 per second.
    /// </summary>
    public float MaxComoditiesCreatedPerSecond { get => MaterialsProcessedPerSec * Efficiency; }
    public float Efficiency { get; private set; }
    public float GasPerSecond { get; private set; }
    public float GasDissipatedPerSecond { get; private set; }

    /// <summary>
    /// These counts are zeroed before each feeler pass and filled during it; the totals depend on
    /// that reset.
    /// </summary>
    public int Desalters;
    public int Cokers;
    public int Crackers;
    public int FlareStacks;

    public float GasAmount;
    public float GasCapacity;

    public float LastGasBurnedFraction;

    // Efficiency before altitude adjustments.
    private float MaxEfficiency { get; set; }

    // Gas production before pitch/roll adjustments.
    private float MinGasPerSecond { get; set; }

    public float GasFraction
    {
        // With no crackers or cokers the capacity is zero, so this gives NaN or infinity.
        get => GasAmount / GasCapacity;
    }

    public FuelRefineryNode(AllConstruct C, FuelRefineryStill B) :
        base(C, 1000, B)
    {
    }

    protected override void OnNodeDestroy()
    {
    }

    public override void PriorToSendingOutFeelers()
    {
        // Zeroing here is needed, or counts would pile up over repeated feeler passes.
        Crackers = 0;
        Cokers = 0;
        Desalters = 0;
        FlareStacks = 0;
    }

    public void UpdateStatsForPosition(float altitude, float pitchRoll)
    {
        // Recalculate efficiency based on altitude.
        if (altitude < FuelRefineryConstants.MaxOptimalAltitude)
            Efficiency = MaxEfficiency;
        else
        {
            // Above the optimal altitude, efficiency falls linearly to zero at MaxAltitude and
            // stays zero past it.
            var range = FuelRefineryConstants.MaxAltitude - FuelRefineryConstants.MaxOptimalAltitude;
            var altitudeOffset = Mathf.Max(FuelRefineryConstants.MaxAltitude - altitude, 0);
            Efficiency = MaxEfficiency * (altitudeOffset / range);
        }

        // Update gas per second to account for pitch/roll.  Flatter is better.
        GasPerSecond = MinGasPerSecond * (1 + 3 * pitchRoll);
    }

    public override void AfterSendingOutFeelers()
    {
        // Desalters scale the output of gas.
        float gasFactor = Desalters > 0 ? FuelRefineryConstants.DesalterGasFactor : 1.0f;

        // Crackers process materials.
        MaterialsProcessedPerSec = Crackers * FuelRefineryConstants.CrackerMaterialsPerSec;

        // Efficiency is based on the fraction of cokers.
        var refineryCount = Crackers + Cokers;
        // Guards against dividing by zero when there are no crackers or cokers.
        var cokerFraction = refineryCount == 0 ? 0.0f : ((float)Cokers) / refineryCount;
        MaxEfficiency = FuelRefineryConstants.BaseEfficiency + cokerFraction * FuelRefineryConstants.MaxEfficiencyBonus;

        // Work out total gas generation.
        MinGasPerSecond = ((Crackers * FuelRefineryConstants.CrackerGasPerSec) + (Cokers * FuelRefineryConstants.CokerGasPerSec)) * gasFactor;
        GasCapacity = Crackers * FuelRefineryConstants.CrackerGasCapacity + Cokers * FuelRefineryConstants.CokerGasCapacity;

        // Non-burned dissipation rates.
        GasDissipatedPerSecond = FlareStacks * FuelRefineryConstants.FlareGasPerSec;

        // Set the initial values to the maxes.
        Efficiency = MaxEfficiency;
        // These stay until UpdateStatsForPosition is called; the position penalties are applied
        // only after it.
        GasPerSecond = MinGasPerSecond;
    }
}
