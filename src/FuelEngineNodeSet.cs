/*
 * Manages every fuel engine node on a construct and runs two scheduled jobs. Once a second it
 * refreshes exhaust sections and moves exhaust gas through cylinders, exhaust nodes and turbos,
 * then commits the new values. On each fixed update it runs one step of an incremental
 * precalculation. That precalculation walks each used priority over demands 1 to 100, twenty at a
 * time: it sets each node's RpmToPrecalc, propagates gases in precalc mode and stores summed
 * cylinder power in NoHeatPowerLookup. MarkForPrecalcRun restarts the sweep and
 * CancelPendingPrecalcSteps stops it; the last step empties every node's StablePowerLookup.
 */
using SeltaVel.Blocks.FuelEngines;
using SeltaVel.Constructs;
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Timing;
using SeltaVel.Profiling;
using SeltaVel.Blocks.FuelEngines.Helper_classes;
using Object = System.Object;
using System.Linq;

public class FuelEngineNodeSet : GovernedSetManager<FuelEngineNode, FuelEngineFeeler, FuelEngineConnectedTypeInfo, EngineModelBlock>
{
    /// <summary>
    /// Bumped before each live refresh and handed to every exhaust section.
    /// </summary>
    private int ExhaustVersion;
    public int MinPriorityUsed { get; private set; }
    /// <summary>
    /// Holds all three clamped priorities until BuildEnginePriorities replaces it with the ones in
    /// use.
    /// </summary>
    public SortedSet<int> PrioritiesUsed { get; protected set; } = new SortedSet<int> { -1, 0, 1 };

    private readonly Object PrecalcTriggerLock = new Object();
    /// <summary>
    /// 0 means a sweep should start and int.MaxValue means idle; it starts idle. It is written only
    /// under PrecalcTriggerLock.
    /// </summary>
    private int PrecalcStepsRan = int.MaxValue;

    public List<FuelEngineCarbBlock> CarbsToBeClearedBeforeExhaustRunsConnections = new List<FuelEngineCarbBlock>();

    /// <summary>
    /// Both jobs are unregistered again in CleanUpFlowDown.
    /// </summary>
    public FuelEngineNodeSet(MainConstruct construct) : base(construct)
    {
        this.C.SchedulerRestricted.RegisterFor1PerSecond(DistributeExhaustFromFuelEngines);
        this.C.SchedulerRestricted.RegisterForFixedUpdate(RunOutputPrecalcs);
    }

    protected override void CleanUpFlowDown()
    {
        this.C.SchedulerRestricted.UnregisterFor1PerSecond(DistributeExhaustFromFuelEngines);
        this.C.SchedulerRestricted.UnregisterForFixedUpdate(RunOutputPrecalcs);
    }

    public override FuelEngineFeeler MakeFeeler(FuelEngineNode node)
    {
        return new FuelEngineFeeler(node);
    }

    public override FuelEngineNode MakeNode(AllConstruct construct, EngineModelBlock block)
    {
        return new FuelEngineNode(construct, block);
    }

    public void MarkForPrecalcRun()
    {
        lock (PrecalcTriggerLock)
        {
            this.PrecalcStepsRan = 0;
        }
    }

    public void CancelPendingPrecalcSteps()
    {
        lock (PrecalcTriggerLock)
        {
            this.PrecalcStepsRan = int.MaxValue;
        }
    }

    /// <summary>
    /// Writes the clamped priority back into each block, so a stored 3 becomes 1 and -5 becomes -1.
    /// </summary>
    public void BuildEnginePriorities()
    {
        //Priorities are clamped to the range -1 to 1

        SortedSet<int> priosUsed = new SortedSet<int>();

        foreach (var node in this.Nodes)
        {
            var priorityData = node.GoverningBlock.PriorityData.Priority;

            var effectivePriority = Math.Max(-1, Mathf.Min(1, priorityData.Us));

            priorityData.Us = effectivePriority;
            priosUsed.Add(effectivePriority);
        }

        // A second pass is needed because the minimum is known only after every node has been
        // seen.
        foreach (var node in this.Nodes)
        {
            node.MinFuelPriorityUsed = priosUsed.Min;
        }

        MinPriorityUsed = priosUsed.Min;
        this.PrioritiesUsed = priosUsed;
    }

    public void RunOutputPrecalcs(ITimeStep dt)
    {
        var watch = P.Active ? AbstractModule<FuelEngineProfiler>.Instance.Precalculation.Start() : 0f;
        //Each step precalculates 20 demand values for one priority
        var stepsPerPriority = PrioritiesUsed.Count * 100;
        // The step limit is PrioritiesUsed.Count × 100 / 20; three priorities give 15 steps, 5 per
        // priority.
        if ((PrecalcStepsRan == 0 || PrecalcStepsRan < stepsPerPriority / 20) && NodeCount > 0)
        {
            var minDemandToPrecalc = 0;
            var maxDemandToPrecalc = 0;
            var priorityToPrecalc = 0;

            // Priorities are rebuilt only at the start of a sweep, so PrioritiesUsed stays fixed
            // while the sweep runs.
            if (PrecalcStepsRan == 0)
            {
                //Don't need a lock here because this is the 0th iteration, so no other threads would be trying to do any of this
                BuildEnginePriorities();
            }

            lock (PrecalcTriggerLock)
            {

                // For example, step 7 gives 7 × 20 % 100 + 1 = 41, and with the exclusive upper
                // bound of 61 it covers demands 41 to 60. Its priority index is 7 × 20 / 100 = 1,
                // the second-lowest priority in use.
                minDemandToPrecalc = PrecalcStepsRan * 20 % 100 + 1;
                maxDemandToPrecalc = minDemandToPrecalc + 20;

                int pos = 0;
                // Walks the sorted set to the maxStep-th priority, because SortedSet has no
                // indexer.
                int maxStep = PrecalcStepsRan * 20 / 100;
                foreach (var prio in PrioritiesUsed)
                {
                    if (pos < maxStep)
                    {
                        pos++;
                    } else
                    {
                        priorityToPrecalc = prio;
                        break;
                    }                    
                }
                
                PrecalcStepsRan++;
            }

            // Each demand is propagated and stored before the next one, because both use the
            // shared RpmToPrecalc and turbo precalc state.
            for (int rpmToPrecalc = minDemandToPrecalc; rpmToPrecalc < maxDemandToPrecalc; rpmToPrecalc++)
            {
                var demandKey = FuelEngineOutputLookup.GetKeyForPriorityAndDemand(priorityToPrecalc, rpmToPrecalc);

                PropagateGasesForPrecalc(priorityToPrecalc, rpmToPrecalc);

                CalculateLookupValues(demandKey);
            }

            //Lookup values are now populated in all nodes, so the stable power cache can be cleared
            if (maxDemandToPrecalc == 101 && priorityToPrecalc == PrioritiesUsed.Max)
            {
                foreach (var node in Nodes)
                {
                    node.StablePowerLookup.Clear();
                }
            }
            if (P.Active) AbstractModule<FuelEngineProfiler>.Instance.Precalculation.Finish(watch);
        }
    }

    /// <summary>
    /// Nodes at the given priority run at the demand, capped by their maximum RPM unless they are
    /// the passed node. For example, demand 70 with a maximum of 0.5 gives 0.5, or 0.7 for the
    /// passed node.
    /// </summary>
    public void PropagateGasesForPrecalc(int priority, int demandAtPriority, FuelEngineNode ignorePrioRpmLimitForNode = null)
    {
        foreach (var node in this.Nodes)
        {
            int nodePriorityToUse = node.GoverningBlock.PriorityData.Priority.Us;


            if (priority == nodePriorityToUse)
            {
                if (node == ignorePrioRpmLimitForNode)
                {
                    node.RpmToPrecalc = (demandAtPriority / 100.0f);
                } else
                {                    
                    node.RpmToPrecalc = Mathf.Min(demandAtPriority / 100.0f, node.GoverningBlock.Data.MaximumRelativeRpm.Us);
                }                
            }
            //Node priority above the one being calculated means it runs at its limit
            else if (priority < nodePriorityToUse)
            {
                node.RpmToPrecalc = node.GoverningBlock.Data.MaximumRelativeRpm.Us;//use whole gas amount
            }
            //Higher priority means don't use anything so set it to 0%
            else
            {
                node.RpmToPrecalc = 0.0f;
            }
        }

        foreach (var turbo in C.NodeSetsRestricted.ExhaustNodes.Turbos)
        {
            // Turbo precalc pressure is zeroed so that each case starts without pressure left over
            // from the one before.
            turbo.PrecalcPressure = 0;
        }

        PropagateGases(true);
    }

    /// <summary>
    /// Sums precalc no-heat power of each node's cylinders that are not overheated into that node's
    /// lookup under the given key.
    /// </summary>
    private void CalculateLookupValues(int demandKey)
    {
        foreach (var node in Nodes)
        {
            float total = 0;
            for (int i = 0; i < node.Cylinders.Count; i++)
            {
                var cylinder = node.Cylinders[i];

                if (cylinder.Overheated)
                {
                    continue;
                }

                total += cylinder.PrecalcMaxPowerWithNoHeat(demandKey, true);
            }

            node.NoHeatPowerLookup.Set(demandKey, total);
        }        
    }

    private void DistributeExhaustFromFuelEngines(ITimeStep dt)
    {
        UpdateSections();
        PropagateGases();
    }

    /// <summary>
    /// Moves every cylinder and turbo section to the new exhaust version and clears each
    /// component's incoming gas before propagation.
    /// </summary>
    private void UpdateSections()
    {
        ExhaustVersion++;
        foreach (FuelEngineNode node in Nodes)
        {
            for (int i = 0; i < node.Cylinders.Count; i++)
            {
                FuelEngineCylinderBlock cylinder = node.Cylinders[i];
                foreach (ExhaustSection exhaustSection in cylinder.Sections)
                {
                    exhaustSection.UpdateToNewPressures(ExhaustVersion);
                }
            }
        }
        foreach (FuelEngineTurboChargerBlock turbo in C.NodeSetsRestricted.ExhaustNodes.Turbos)
        {
            turbo.Section?.UpdateToNewPressures(ExhaustVersion);
        }
        foreach (ExhaustComponent exhaustComp in C.NodeSetsRestricted.ExhaustNodes.Components)
        {
            exhaustComp.NewGasAmount = 0;
            exhaustComp.NewGasPressure = 0;
        }
    }

    /// <summary>
    /// Cylinders send their exhaust first, and then exhaust nodes pass it through turbos, all into
    /// New fields.
    /// </summary>
    public void PropagateGases(bool isPrecalc = false)
    {
        for (int i = 0; i < Nodes.Count; i++)
        {
            FuelEngineNode node = Nodes[i];
            for (int j = 0; j < node.Cylinders.Count; j++)
            {
                node.Cylinders[j].DistributeExhaust(isPrecalc);
            }
        }
        for (int k = 0; k < C.NodeSetsRestricted.ExhaustNodes.Nodes.Count; k++)
        {
            ExhaustNode exhaustNode = C.NodeSetsRestricted.ExhaustNodes.Nodes[k];
            exhaustNode.PropagateTurboGases(isPrecalc);
        }
        // In precalc mode the method returns before the commit, so live turbo and exhaust gas
        // values stay unchanged.
        if (isPrecalc)
        {
            return;
        }
        // Copies the New values over the live ones only after every source has finished, so no
        // component reads a value that is half updated.
        for (int l = 0; l < C.NodeSetsRestricted.ExhaustNodes.Turbos.Count; l++)
        {
            FuelEngineTurboChargerBlock turbo = C.NodeSetsRestricted.ExhaustNodes.Turbos[l];
            turbo.GasAmount = turbo.NewGasAmount;
            turbo.GasPressure = turbo.NewGasPressure;
        }
        for (int m = 0; m < C.NodeSetsRestricted.ExhaustNodes.Nodes.Count; m++)
        {
            ExhaustNode exhaustNode = C.NodeSetsRestricted.ExhaustNodes.Nodes[m];
            for (int n = 0; n < exhaustNode.ExhaustsOutputting.Count; n++)
            {
                exhaustNode.ExhaustsOutputting[n].GasAmount = exhaustNode.ExhaustsOutputting[n].NewGasAmount;
            }
        }
    }
}
