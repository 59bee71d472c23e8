/*
 * Aggregates the makeup and performance of one steam network. AddHeadlessNode, AddGovernedNode and
 * AddBlock claim nodes and blocks, point them at this instance and add their cost, volume, weight
 * and part counts to the totals. ProcessLastFrame advances the time tracker and closes out each
 * finished second and minute across all fifteen tracked values. The derived properties turn
 * last-second averages into efficiencies per unit of material.
 */
using System;
using System.Threading;
using SeltaVel.Blocks.SteamEngines;

public class SteamStats
{
    public bool ZenlelixVisited;
    public ulong MeasurementsLastVisited;

    public long Id { get; }
    /// <summary>
    /// The add methods compare an object's stats FrameCreated with this value to decide whether it
    /// was already claimed in the current mapping pass.
    /// </summary>
    public ulong FrameCreated { get; }
    public ulong FrameUpdated { get; set; }

    public float TotalCost { get; protected set; }
    public float TotalVolume { get; protected set; }
    public float TotalWeight { get; protected set; }

    /// <summary>
    /// Net kinetic energy per unit of steam: piston energy minus crank friction, floored at 0,
    /// divided by piston steam plus vented steam. With 1000 energy, 200 friction, 300 steam used
    /// and 100 vented, the result is 800 / 400 = 2. Only piston steam is tested for zero, so the
    /// result is 0 whenever the pistons used no steam, even if steam was vented.
    /// </summary>
    protected float CurrentKineticPerSteam =>
        PistonSteamUsed.LastSecondAverage == 0f
            ? 0f
            : UnityEngine.Mathf.Max(0f, PistonEnergyAdded.LastSecondAverage - CrankFrictionLoss.LastSecondAverage) /
              (PistonSteamUsed.LastSecondAverage + SteamVented.LastSecondAverage);

    /// <summary>
    /// Turbine energy per unit of steam; 0 when the turbines used no steam in the last second.
    /// </summary>
    protected float CurrentEnergyPerSteam => TurbineSteamUsed.LastSecondAverage == 0f
        ? 0f
        : TurbineEnergyCreated.LastSecondAverage / TurbineSteamUsed.LastSecondAverage;

    protected float CurrentThrustPerKinetic =>
        PropellerEnergyUsed.LastSecondAverage == 0f
            ? 0f
            : PropellerThrustCreated.LastSecondAverage / PropellerEnergyUsed.LastSecondAverage;

    public float CurrentCrankEfficiency => CurrentKineticPerSteam * SteamConstants.SteamPerMaterial;
    public float CurrentTurbineEfficiency => CurrentEnergyPerSteam * SteamConstants.SteamPerMaterial;
    /// <summary>
    /// Multiplies thrust per kinetic, kinetic per steam and steam per material, so the result is 0
    /// whenever either of the first two ratios is 0.
    /// </summary>
    public float CurrentThrustPerMat => CurrentThrustPerKinetic * CurrentKineticPerSteam * SteamConstants.SteamPerMaterial;

    /// <summary>
    /// Both arrays are indexed by casting SteamPartType to int and hold one slot per enum name.
    /// </summary>
    public int[] PartCounts { get; } = new int[Enum.GetNames(typeof(SteamPartType)).Length];
    public int[] PartVolumes { get; } = new int[Enum.GetNames(typeof(SteamPartType)).Length];

    /// <summary>
    /// Reset replaces this tracker rather than clearing it, so the second and minute indices start
    /// again.
    /// </summary>
    public SteamStatsTimeTracker TimeTracker { get; private set; } = new SteamStatsTimeTracker();

    public SteamStatsTrackedValue BoilerMatsBurned { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue BoilerSteamCreated { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue SteamVented { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue PistonSteamUsed { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue PistonEnergyAdded { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue GearboxPowerCreated { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue GeneratorEnergyCreated { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue PropellerEnergyUsed { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue PropellerThrustCreated { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue CrankFrictionLoss { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue TransmissionBrakingLoss { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue TurbineEnergyCreated { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue TurbineKineticCreated { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue TurbineFrictionLoss { get; } = new SteamStatsTrackedValue();
    public SteamStatsTrackedValue TurbineSteamUsed { get; } = new SteamStatsTrackedValue();

    private bool _shouldReset;

    public SteamStats(ulong currentFrame)
    {
        Id = GetNextId();
        FrameCreated = currentFrame;
    }

    /// <summary>
    /// A reset requested through RequestReset is applied before the tracker steps. Seconds are then
    /// marked before minutes, so on a frame where both roll over, every value gets its new second
    /// before its new minute.
    /// </summary>
    public void ProcessLastFrame()
    {
        if (_shouldReset)
        {
            Reset();
            _shouldReset = false;
        }

        TimeTracker.TimeStep();

        if (TimeTracker.IsNewSecond)
        {
            SumSecondStats();
        }

        if (TimeTracker.IsNewMinute)
        {
            SumMinuteStats();
        }
    }

    public void RequestReset()
    {
        _shouldReset = true;
    }

    private void Reset()
    {
        TimeTracker = new SteamStatsTimeTracker();

        BoilerMatsBurned.Reset();
        BoilerSteamCreated.Reset();
        SteamVented.Reset();
        PistonSteamUsed.Reset();
        PistonEnergyAdded.Reset();
        GearboxPowerCreated.Reset();
        GeneratorEnergyCreated.Reset();
        PropellerEnergyUsed.Reset();
        PropellerThrustCreated.Reset();
        CrankFrictionLoss.Reset();
        TransmissionBrakingLoss.Reset();
        TurbineEnergyCreated.Reset();
        TurbineKineticCreated.Reset();
        TurbineFrictionLoss.Reset();
        TurbineSteamUsed.Reset();
    }

    private void SumSecondStats()
    {
        // Picks the slot of the second that just ended; with SecondIndex 0 this gives (0 + 59) %
        // 60 = 59, so the index never goes negative.
        var secondPrevIndex = (TimeTracker.SecondIndex + 59) % 60; // subtract 1 in modulo
        var secondIntervalLength = TimeTracker.LastIntervalLength;
        BoilerMatsBurned.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        BoilerSteamCreated.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        SteamVented.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        PistonSteamUsed.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        PistonEnergyAdded.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        GearboxPowerCreated.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        GeneratorEnergyCreated.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        PropellerEnergyUsed.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        PropellerThrustCreated.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        CrankFrictionLoss.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        TransmissionBrakingLoss.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        TurbineEnergyCreated.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        TurbineKineticCreated.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        TurbineFrictionLoss.MarkNewSecond(secondPrevIndex, secondIntervalLength);
        TurbineSteamUsed.MarkNewSecond(secondPrevIndex, secondIntervalLength);
    }

    private void SumMinuteStats()
    {
        // Same wrap-around for minutes, e.g. MinuteIndex 5 closes slot 4; no interval length is
        // passed here.
        var minutePrevIndex = (TimeTracker.MinuteIndex + 59) % 60; // subtract 1 in modulo
        BoilerMatsBurned.MarkNewMinute(minutePrevIndex);
        BoilerSteamCreated.MarkNewMinute(minutePrevIndex);
        SteamVented.MarkNewMinute(minutePrevIndex);
        PistonSteamUsed.MarkNewMinute(minutePrevIndex);
        PistonEnergyAdded.MarkNewMinute(minutePrevIndex);
        GearboxPowerCreated.MarkNewMinute(minutePrevIndex);
        GeneratorEnergyCreated.MarkNewMinute(minutePrevIndex);
        PropellerEnergyUsed.MarkNewMinute(minutePrevIndex);
        PropellerThrustCreated.MarkNewMinute(minutePrevIndex);
        CrankFrictionLoss.MarkNewMinute(minutePrevIndex);
        TransmissionBrakingLoss.MarkNewMinute(minutePrevIndex);
        TurbineEnergyCreated.MarkNewMinute(minutePrevIndex);
        TurbineKineticCreated.MarkNewMinute(minutePrevIndex);
        TurbineFrictionLoss.MarkNewMinute(minutePrevIndex);
        TurbineSteamUsed.MarkNewMinute(minutePrevIndex);
    }

    /// <summary>
    /// Shared by all instances; GetNextId increments it atomically, so ids start at 1 and rise by
    /// one per instance.
    /// </summary>
    private static long IdCounter = 0;

    protected static long GetNextId()
    {
        return IdCounter = Interlocked.Increment(ref IdCounter);
    }

    /// <summary>
    /// Returns false and changes nothing when the node already belongs to a stats object created on
    /// the same frame. Otherwise it claims the node and each component block that carries steam
    /// stats. AddBlock's result is ignored, so blocks already claimed are skipped quietly.
    /// </summary>
    public bool AddHeadlessNode(HeadlessSteamNode node)
    {
        if (node.Stats != null && node.Stats.FrameCreated == FrameCreated)
        {
            return false;
        }

        node.Stats = this;
        for (var i = 0; i < node.ComponentList.CurrentComponentCount; i++)
        {
            if (node.ComponentList.Blocks[i] is IBlockWithSteamStats blockWithStats)
            {
                AddBlock(blockWithStats);
            }
        }

        return true;
    }

    /// <summary>
    /// The governing block is claimed first. If it has no steam stats or was already claimed this
    /// pass, the method returns false and adds no components. The node itself is never given a
    /// Stats reference.
    /// </summary>
    public bool AddGovernedNode<T>(GovernedNode<T> node) where T : IGoverningBlock
    {
        if (!(node.GoverningBlock is IBlockWithSteamStats governorWithStats) || !AddBlock(governorWithStats))
        {
            return false;
        }

        for (var i = 0; i < node.ComponentList.CurrentComponentCount; i++)
        {
            if (node.ComponentList.Blocks[i] is IBlockWithSteamStats blockWithStats)
            {
                AddBlock(blockWithStats);
            }
        }

        return true;
    }

    /// <summary>
    /// Returns false for a block already claimed by a stats object created on the same frame, so no
    /// block is counted twice. Otherwise it adds the block's material cost, grid positions, weight
    /// times 100 and one part count.
    /// </summary>
    public bool AddBlock(IBlockWithSteamStats block)
    {
        if (block.Stats != null && block.Stats.FrameCreated == FrameCreated)
        {
            return false;
        }

        block.Stats = this;
        TotalCost += block.item.Cost.Material;
        TotalVolume += block.item.SizeInfo.ArrayPositionsUsed;
        TotalWeight += block.item.Weight * 100f;
        PartCounts[(int) block.PartType]++;
        // A large boiler still counts as a Boiler in PartCounts, but its volume is booked under
        // HiPress.
        if (block.PartType == SteamPartType.Boiler &&
            block is SteamBoilerController boilerBlock &&
            boilerBlock.Size == SteamSize.L)
        {
            PartVolumes[(int) SteamPartType.HiPress] += block.item.SizeInfo.ArrayPositionsUsed;
        }
        else
        {
            PartVolumes[(int) block.PartType] += block.item.SizeInfo.ArrayPositionsUsed;
        }

        return true;
    }
}
