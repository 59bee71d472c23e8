/*
 * Models one fuel engine as a node that governs its cylinders. It gives the construct's power and
 * fuel manager a power creator, and on every fifth power request it runs all cylinders through one
 * combined step to get power output, heat and fuel use. The cylinder list and the cooling surface
 * are rebuilt across a feeler pass: PriorToSendingOutFeelers empties them, radiators add surface
 * during the pass, and AfterSendingOutFeelers works out cooling per cylinder and fuel use at full
 * RPM. The node set fills NoHeatPowerLookup with precalculated power, and MaxStablePower caches
 * steady-state answers in StablePowerLookup. A change to priority or maximum RPM asks the node set
 * to start precalculation again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Blocks.FuelEngines;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Profiling;
using SeltaVel.Core.Timing;
using UnityEngine;
using SeltaVel.Blocks.FuelEngines.Helper_classes;
using SeltaVel.Core.Collections;
using SeltaVel.Constructs;

public class FuelEngineNode : GovernedNode<EngineModelBlock>
{
    public FuelPowerCreator PowerCreator;
    /// <summary>
    /// Heat fraction averaged over the running cylinders, weighted by each cylinder's no-heat
    /// power. RunPowerGeneration sets it and EstimateMaximumPowerOutput reads it.
    /// </summary>
    private float WeightedAverageCylinderTemp;
    /// <summary>
    /// Summed fuel per second of all cylinders at relative RPM 1, refreshed by
    /// ReaddingNowCompleted.
    /// </summary>
    public float FuelUseAtMaxRpm { get; protected set; }

    public ISimpleSafeCollection<FuelEngineCylinderBlock> Cylinders { get; private set; } = new SimpleSafeCollection<FuelEngineCylinderBlock>(40, true);

    /// <summary>
    /// The power creator's RPM, scaled down when fuel falls short; updated only on calculated
    /// steps.
    /// </summary>
    public float RelativeRpm { get; set; }

    /// <summary>
    /// Set by the node set's PropagateGasesForPrecalc for the priority and demand being
    /// precalculated.
    /// </summary>
    public float RpmToPrecalc { get; set; }

    public float LastDemandToCylinders { get; set; }

    public float NoHeatMaxPowerEstimate { get; protected set; }

    public float MaxPowerEstimate { get; protected set; }

    public FuelEngineOutputLookup NoHeatPowerLookup = new FuelEngineOutputLookup();

    /// <summary>
    /// Keyed by GetKeyForPriorityAndDemand; each tuple holds stable power, average stable heat, the
    /// count of stable cylinders and fuel per second. The node set empties it when a full precalc
    /// sweep ends.
    /// </summary>
    public Dictionary<int, Tuple<float, float, int, float>> StablePowerLookup = new Dictionary<int, Tuple<float, float, int, float>>();

    /// <summary>
    /// Lowest clamped priority over all nodes in the set, written by BuildEnginePriorities.
    /// </summary>
    public int MinFuelPriorityUsed { get; set; }

    /// <summary>
    /// For example, RelativeRpm 0.6 with a maximum of 0.8 gives 0.75.
    /// </summary>
    public float RpmRelativeToLimit
    {
        get
        {
            return (RelativeRpm / this.GoverningBlock.Data.MaximumRelativeRpm);
        }
    }

    public float TotalCoolingSurface { get; private set; }

    public float CoolingPerCylinder { get; private set; }

    /// <summary>
    /// Accumulates radiator surface during a feeler pass; it only becomes TotalCoolingSurface in
    /// AfterSendingOutFeelers.
    /// </summary>
    private float _coolingSurfaceTemp;

    public void AddCoolingSurface(float coolingSurface)
    {
        this._coolingSurfaceTemp += coolingSurface;
    }

    /// <summary>
    /// Registers the power creator in both of the construct's creator lists and hooks the
    /// once-per-second refresh. OnNodeDestroy undoes each registration.
    /// </summary>
    public FuelEngineNode(AllConstruct C, EngineModelBlock B) : base(C, 1000, B)
    {
        this.PowerCreator = new FuelPowerCreator(this, new Func<int>(this.GoverningBlock.PriorityData.Get), new Action<int>(this.GoverningBlock.PriorityData.Set), this.GoverningBlock.Data.MaximumRelativeRpm)
        {
            fnCreatePower = new Action(this.CreatePower),
            fnEstimateMaximumPowerOutput = new Action<IPowerCreator>(this.EstimateMaximumPowerOutput)
        };

        this.MainConstruct.PowerUsageCreationAndFuelRestricted.FuelCreators.Add(this.PowerCreator);
        this.MainConstruct.PowerUsageCreationAndFuelRestricted.Creators.Add(this.PowerCreator);

        this.MainConstruct.SchedulerRestricted.RegisterFor1PerSecond(new Action<ITimeStep>(this.OncePerSecond));

        // Both hooks send the node set back to precalculation, because cached lookups depend on
        // priority and maximum RPM.
        this.GoverningBlock.PriorityData.Priority.SetChangeAction(new Action<int, int, ChangeFunctionCallType>(this.PriorityChanged), false, true);
        this.GoverningBlock.Data.MaximumRelativeRpm.SetChangeAction(new Action<float, float, ChangeFunctionCallType>(this.MaxRpmChanged), false, true);
    }

    protected override void OnNodeDestroy()
    {
        this.MainConstruct.PowerUsageCreationAndFuelRestricted.FuelCreators.Remove(this.PowerCreator);
        this.MainConstruct.PowerUsageCreationAndFuelRestricted.Creators.Remove(this.PowerCreator);

        this.MainConstruct.SchedulerRestricted.UnregisterFor1PerSecond(new Action<ITimeStep>(this.OncePerSecond));

        // CleanUp's return value replaces the field, as it also does for Cylinders below.
        this.PowerCreator = this.PowerCreator.CleanUp();
        Cylinders = Cylinders.CleanUp();
    }

    /// <summary>
    /// The cylinder list is about to be rebuilt, so any precalc sweep still under way is stopped
    /// before it reads a half-built list.
    /// </summary>
    public override void PriorToSendingOutFeelers()
    {
        this.MainConstruct.NodeSetsRestricted.FuelEngineNodes.CancelPendingPrecalcSteps();
        Cylinders.Clear();
        _coolingSurfaceTemp = 0;
    }

    public override void AfterSendingOutFeelers()
    {
        TotalCoolingSurface = _coolingSurfaceTemp;
        // With surface 6 over 3 cylinders, each cylinder gets 2 × CoolingPerRadiator. With no
        // cylinders the divisor becomes 1, so the result is still finite.
        CoolingPerCylinder = FuelConstants.CoolingPerRadiator * TotalCoolingSurface / (Cylinders.Count == 0 ? 1 : Cylinders.Count);

        ReaddingNowCompleted();
    }

    private void CreatePower()
    {
        var watch = P.Active ? AbstractModule<FuelEngineProfiler>.Instance.PowerCreation.Start() : 0f;

        if (GoverningBlock.AltitudeAboveMeanSeaLevel < 2 /* m */)
        {
            // Below 2 m altitude the engine adds sonar signature in proportion to the power
            // requested and the current RPM.
            this.MainConstruct.PassiveSignatureRestricted.AddSonarSignature(20.0f * this.PowerCreator.PowerToCreate * this.RelativeRpm * DetectionConstants.SonarSignaturePerPower);
        }

        // FramesSinceCalc starts at int.MaxValue, so the first call calculates. After that, four
        // calls only count up and repeat the last FuelUsed, and the fifth call runs a full step.
        if (FramesSinceCalc < CalcEveryNFrame - 1)
        {
            FramesSinceCalc++;

            this.PowerCreator.FuelUsed = _tick.FuelUsed;
        } else
        { 
            RunPowerGeneration();

            if (P.Active) AbstractModule<FuelEngineProfiler>.Instance.PowerCreation.Finish(watch);
        }      
    }

    /// <summary>
    /// For example, array index 0 at RPM 0.5 gives 49. Zero RPM gives -1, which is raised to 0.
    /// </summary>
    private static float GetFloatLookupPositionForRpm(int priority, float relativeRpm)
    {
        return Mathf.Max(0f, 100 * FuelEngineOutputLookup.PriorityToArrayIndex(priority) + 100 * relativeRpm - 1);
    }

    /// <summary>
    /// Reused on every calculated step and reset by Setup, so cylinders always start from zero
    /// fuel.
    /// </summary>
    private readonly EngineModelTick _tick = new EngineModelTick();

    private int FramesSinceCalc = int.MaxValue;
    private const int CalcEveryNFrame = 5;

    private void RunPowerGeneration()
    {
        FramesSinceCalc = 0;
        // One calculated step stands in for five fixed frames, so the cylinders get five frames'
        // worth of time.
        var timestep = GameTimer.Instance.FixedDeltaTimeCache * CalcEveryNFrame;
        _tick.Setup(timestep);

        this.RelativeRpm = this.PowerCreator.RelativeRpm;
        // When the fuel allocated is below one fixed frame at MaxFuelUse, RPM is scaled by that
        // ratio. Half the fuel halves the RPM.
        if (this.PowerCreator.FuelAllocated < this.PowerCreator.MaxFuelUse * GameTimer.Instance.FixedDeltaTimeCache)
        {
            this.RelativeRpm *= this.PowerCreator.FuelAllocated / (this.PowerCreator.MaxFuelUse * GameTimer.Instance.FixedDeltaTimeCache);
        }

        float floatLookupPos = GetFloatLookupPositionForRpm(this.PowerCreator.RequestMinFuelPrio, (this.RelativeRpm));

        //Pass our RPM and fuel demand to our cylinders and let them do the rest

        _tick.RelativeRpm = this.RelativeRpm;

        this.LastDemandToCylinders = _tick.RelativeRpm;

        WeightedAverageCylinderTemp = 0;

        var recalcFullOutput = false;
        float totalOutputNoHeat = 0;
        float totalPowerPostHeat = 0;
        float totalNoHeatPower = 0;

        // Cooling runs for every cylinder, but only cylinders that are not overheated burn fuel,
        // add heat and produce power.
        for (int i = 0; i < Cylinders.Count; i++)
        {
            var cylinder = Cylinders[i];
            bool wasOverheated = cylinder.Overheated;
            cylinder.RunCooling(_tick);

            if (!cylinder.Overheated)
            {
                cylinder.UseFuelAndAddHeat(_tick);

                var noHeatPower = this.RelativeRpm == 0 ? 0 : cylinder.PowerWithNoHeat(floatLookupPos);

                cylinder.CurrentNoHeatPower = noHeatPower;

                totalNoHeatPower += noHeatPower;

                WeightedAverageCylinderTemp += noHeatPower * cylinder.HeatFraction;

                totalPowerPostHeat += noHeatPower * FuelConstants.HeatPowerFactor(cylinder.HeatFraction);
            } else
            {
                cylinder.CurrentNoHeatPower = 0;
            }

            // A cylinder that starts or stops overheating changes the achievable output, so
            // precalculation is restarted.
            recalcFullOutput = recalcFullOutput || wasOverheated != cylinder.Overheated;
        }

        if (recalcFullOutput) {
            this.MainConstruct.NodeSetsRestricted.FuelEngineNodes.MarkForPrecalcRun();
        }

        // For example, powers 3 and 1 at heats 0.2 and 0.6 give (0.6 + 0.6) / 4 = 0.3. With no
        // power the average stays 0.
        WeightedAverageCylinderTemp /= totalNoHeatPower == 0 ? 1 : totalNoHeatPower;

        float heatPowerFactor = FuelConstants.HeatPowerFactor(WeightedAverageCylinderTemp);
        this.PowerCreator.HeatOutputFactor = heatPowerFactor;

        this.PowerCreator.FuelUsed = _tick.FuelUsed;


        this.PowerCreator.PowerToCreate = totalPowerPostHeat;
        // For example, FuelUseAtMaxRpm 10 at RPM 0.5 producing 100 power gives 0.05 fuel per
        // power. With no power the value is 0.
        this.PowerCreator.FuelUsedPerPower = totalPowerPostHeat > 0 ? FuelUseAtMaxRpm * this.RelativeRpm / totalPowerPostHeat : 0;
    }

    /// <summary>
    /// Casts to FuelPowerCreator, so it expects the creator built in the constructor. It multiplies
    /// the looked-up no-heat maximum for the allocated fuel by the heat factor from the last
    /// calculated step.
    /// </summary>
    [SeltaVel.Core.Threading.ExtraThread("Called from ConstructablePowerManager.CalculateMaximumPower in the ThreadSequenceAiPropulsionPhysics.Propulsion thread")]
    public void EstimateMaximumPowerOutput(IPowerCreator power)
    {
        var fuelPower = (FuelPowerCreator)power;
        var heatOutputFactor = FuelConstants.HeatPowerFactor(this.WeightedAverageCylinderTemp);

        this.NoHeatMaxPowerEstimate = fuelPower.NoHeatMaxPowerAtPriority(FuelEngineOutputLookup.PriorityToArrayIndex(this.MinFuelPriorityUsed), power.FuelAllocated);
        this.MaxPowerEstimate = this.NoHeatMaxPowerEstimate * heatOutputFactor;
        power.PotentialMaximumPower = this.MaxPowerEstimate;
    }

    /// <summary>
    /// Refreshes fuel use at full RPM every second, even when no feeler pass has run.
    /// </summary>
    public void OncePerSecond(ITimeStep dt)
    {
        this.ReaddingNowCompleted();
    }

    /// <summary>
    /// Returns the cached answer for a priority and RPM-limit key when one exists. Otherwise it
    /// propagates gases for that case and sums each stable cylinder's heat-scaled power. A limit of
    /// -1 uses the node's maximum RPM times 100, rounded.
    /// </summary>
    public float MaxStablePower(out float stableAverageHeat, out int stableCylinders, out float stableFuelUse, int rpmLimit = -1, bool forFullPriority = true, bool forceCalc = false)
    {
        //-1 means infinity
        var rpmLimitToCheck = rpmLimit > -1 ? rpmLimit : Mathf.RoundToInt(100 * this.GoverningBlock.Data.MaximumRelativeRpm);
        // With full priority, the lower of the set's minimum priority and this node's own priority
        // is used.
        var minPriorityUsed = Mathf.Min(MainConstruct.NodeSetsRestricted.FuelEngineNodes.MinPriorityUsed, this.GoverningBlock.PriorityData.Priority.Us);
        var priorityToCheck = forFullPriority ? minPriorityUsed : this.GoverningBlock.PriorityData.Priority.Us;


        var demandKey = FuelEngineOutputLookup.GetKeyForPriorityAndDemand(priorityToCheck, rpmLimitToCheck);

        if (StablePowerLookup.TryGetValue(demandKey, out var cachedAnswer))
        {
            stableAverageHeat = cachedAnswer.Item2;
            stableCylinders = cachedAnswer.Item3;
            stableFuelUse = cachedAnswer.Item4;

            return cachedAnswer.Item1;
        } else
        {
            stableCylinders = 0;
            stableAverageHeat = 0f;
            stableFuelUse = 0f;
            // Uncached requests with an explicit limit run only on matching frames. Limit 37 gives
            // 37 / 5 = 7, so it runs when FrameCounter % 20 is 7. Results skipped this way return
            // 0 and are not cached.
            if (!forceCalc && rpmLimit != -1 && rpmLimit % 100 / CalcEveryNFrame != (int)(GameTimer.Instance.FrameCounter % 20))
            {
                return 0;
            }

            // This node is passed only when an explicit limit is given, so that limit overrides
            // its own maximum RPM.
            C.Main.NodeSetsRestricted.FuelEngineNodes.PropagateGasesForPrecalc(priorityToCheck, rpmLimitToCheck, rpmLimit > -1 ? this : null);


            float outputWhenStable = 0;
            for (int i = 0; i < Cylinders.Count; i++)
            {
                // A negative heat fraction marks a cylinder with no stable point; it is left out
                // of every total and of the count.
                var heatFraction = Cylinders[i].GetStableHeatFraction(rpmLimitToCheck);
                if (heatFraction < 0f)
                {
                    continue;
                }

                stableCylinders += 1;
                stableAverageHeat += heatFraction;

                outputWhenStable += Cylinders[i].PrecalcMaxPowerWithNoHeat(demandKey, false) * FuelConstants.HeatPowerFactor(heatFraction);
                stableFuelUse += (Cylinders[i].GetFuelPerSec(Clamping.Clamp01(rpmLimitToCheck / 100f), false));
            }

            if (stableCylinders > 0)
            {
                // The average is over stable cylinders only.
                stableAverageHeat /= stableCylinders;
            }

            StablePowerLookup.Add(demandKey, new Tuple<float, float, int, float>(outputWhenStable, stableAverageHeat, stableCylinders, stableFuelUse));
            
            return outputWhenStable;
        }
    }

    /// <summary>
    /// Sums each cylinder's fuel per second at the given RPM.
    /// </summary>
    public float FuelUsed(float relativeRpm)
    {
        float totalFuelPerSec = 0;
        for (int i = 0; i < Cylinders.Count; i++)
        {
            totalFuelPerSec += Cylinders[i].GetFuelPerSec(relativeRpm, true);
        }
        return totalFuelPerSec;
    }

    public float GetAverageCylinderTemp(bool includeOverheated = true)
    {
        // With no cylinders the average is 0 rather than a division by zero.
        if (Cylinders.Count == 0)
        {
            return 0;
        }
        var heatSum = 0f;
        for (var i = 0; i < Cylinders.Count; i++)
        {
            if (!includeOverheated && Cylinders[i].Overheated) continue;
            heatSum += Cylinders[i].HeatFraction;
        }
        return heatSum / Cylinders.Count;
    }


    /// <summary>
    /// Runs after each feeler pass and once a second. It makes the power creator's MaxFuelUse match
    /// fuel at full RPM before the cylinders are told the rebuild is finished.
    /// </summary>
    public void ReaddingNowCompleted()
    {
        FuelUseAtMaxRpm = FuelUsed(1);
        PowerCreator.MaxFuelUse = FuelUseAtMaxRpm;
        Cylinders.Done();
        for (int i = 0; i < Cylinders.Count; i++)
        {
            Cylinders[i].ReaddingFinished();
        }        
    }

    /// <summary>
    /// The creator lists are told the entry changed, and precalculation restarts for the new
    /// priority.
    /// </summary>
    private void PriorityChanged(int newPrio, int oldPrio, ChangeFunctionCallType type)
    {
        this.MainConstruct.PowerUsageCreationAndFuelRestricted.FuelCreators.Updated();
        this.MainConstruct.PowerUsageCreationAndFuelRestricted.Creators.Updated();
        this.MainConstruct.NodeSetsRestricted.FuelEngineNodes.MarkForPrecalcRun();
    }

    private void MaxRpmChanged(float newMax, float oldMax, ChangeFunctionCallType type)
    {
        this.MainConstruct.NodeSetsRestricted.FuelEngineNodes.MarkForPrecalcRun();
    }
}
