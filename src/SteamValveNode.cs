/*
 * Valve node between two endpoint collections, one per side, that decides whether the valve is
 * open. A side is either a collection the valve owns, filled by AttachProvider and AttachConsumer,
 * or a pipe node linked directly. A rebuild empties owned collections and unlinks pipes, then
 * marks a breach when a side is missing or lists an exhaust or valve among its exhausts.
 * CheckPressures applies, in order, missing data, breach closure, ACB forcing and each side's
 * pressure range.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Interfaces;

public class SteamValveNode : HeadlessSteamNode, ISteamStatsConnector
{
    public bool HasMultipleValves;
    public bool HasBreach;
    public bool IsOpen;

    public SteamValveNode(AllConstruct C) : base(C, 10)
    {
    }

    public ISteamEndPointCollection FrontCollection { get; protected set; }
    public ISteamEndPointCollection BackCollection { get; protected set; }
    public SteamValveData ValveData { get; set; }

    public ulong LastFixedUpdateFrame { get; set; }
    public ulong LastAcbFrame { get; set; }
    public AcbCommand LastAcbCommand { get; set; } = AcbCommand.Neutral;

    protected override void OnNodeDestroy()
    {
    }

    public override void PriorToSendingOutFeelers()
    {
        HasMultipleValves = false;
        HasBreach = false;
        IsOpen = true;

        // A pipe side is only unlinked, leaving the pipe node's lists untouched, while an owned
        // collection is emptied and kept.
        if (FrontCollection is SteamPipeNode)
        {
            FrontCollection = null;
        }
        else if (FrontCollection != null)
        {
            FrontCollection.Providers.Clear();
            FrontCollection.Consumers.Clear();
            FrontCollection.Exhausts.Clear();
        }

        if (BackCollection is SteamPipeNode)
        {
            BackCollection = null;
        }
        else if (BackCollection != null)
        {
            BackCollection.Providers.Clear();
            BackCollection.Consumers.Clear();
            BackCollection.Exhausts.Clear();
        }
    }

    public override void AfterSendingOutFeelers()
    {
        // A side left unset after the feelers counts as a breach.
        if (FrontCollection == null || BackCollection == null)
        {
            HasBreach = true;
            return;
        }

        for (var i = 0; i < FrontCollection.Exhausts.Count; i++)
        {
            var partType = FrontCollection.Exhausts[i].PartType;
            // Only exhaust and valve part types in the exhaust lists count as a breach; other
            // entries are skipped.
            if (partType != SteamPartType.Exhaust && partType != SteamPartType.Valve) continue;
            HasBreach = true;
            return;
        }

        for (var i = 0; i < BackCollection.Exhausts.Count; i++)
        {
            var partType = BackCollection.Exhausts[i].PartType;
            if (partType != SteamPartType.Exhaust && partType != SteamPartType.Valve) continue;
            HasBreach = true;
            return;
        }
    }

    public void AttachProvider(ISteamProvider provider, bool isFront = true)
    {
        EnsureCollectionExists(isFront);
        (isFront ? FrontCollection : BackCollection).Providers.Add(provider);
    }

    public void AttachConsumer(ISteamConsumer consumer, bool isFront = true)
    {
        EnsureCollectionExists(isFront);
        (isFront ? FrontCollection : BackCollection).Consumers.Add(consumer);
    }

    /// <summary>
    /// Unlike the other attach methods, this defaults to the back side.
    /// </summary>
    public void AttachPipe(SteamPipeNode pipeNode, bool isFront = false)
    {
        if (isFront)
            FrontCollection = pipeNode;
        else
            BackCollection = pipeNode;
    }

    protected void EnsureCollectionExists(bool isFront)
    {
        if (isFront)
        {
            if (FrontCollection == null)
                FrontCollection = new SteamEndPointCollection();
        }
        else
        {
            if (BackCollection == null)
                BackCollection = new SteamEndPointCollection();
        }
    }

    public void CheckPressures()
    {
        // An ACB command lapses to neutral once more than 5 frames have passed, so a command at
        // frame 100 still holds at frame 105 and lapses at 106.
        if (LastAcbFrame + 5ul < GameTimer.Instance.FrameCounter) LastAcbCommand = AcbCommand.Neutral;

        if (ValveData == null)
        {
            IsOpen = false;
            return;
        }

        if (ValveData.CloseOnBreach &&
            HasBreach) // just block all supply if the valve suffers a breach
        {
            IsOpen = false;
            return;
        }

        //ACB input forcing the valve open or closed
        if (LastAcbCommand == AcbCommand.ForceOpen)
        {
            IsOpen = true;
            return;
        }

        if (LastAcbCommand == AcbCommand.ForceClose)
        {
            IsOpen = false;
            return;
        }

        //automatic behaviour based on pressure limits
        if (FrontCollection != null)
        {
            // ReSharper disable once PossibleLossOfFraction
            var frontPressure = FrontCollection.PressureWithoutValves;
            // Range bounds are multiplied by 10 to compare with pressure, so bounds 0.2 and 0.8
            // allow front pressures from 2 to 8 inclusive.
            if (frontPressure < ValveData.FrontPressureRange.Lower * 10 ||
                frontPressure > ValveData.FrontPressureRange.Upper * 10)
            {
                IsOpen = false;
                return;
            }
        }

        if (BackCollection != null)
        {
            // ReSharper disable once PossibleLossOfFraction
            var backPressure = BackCollection.PressureWithoutValves;
            if (backPressure < ValveData.BackPressureRange.Lower * 10 ||
                backPressure > ValveData.BackPressureRange.Upper * 10)
            {
                IsOpen = false;
                return;
            }
        }

        // Reached only when every side that exists is inside its range; a missing side is not
        // checked.
        IsOpen = true;
    }

    public void AttachStats(SteamStats stats)
    {
        // When AddHeadlessNode returns false the collections are not visited.
        if (!stats.AddHeadlessNode(this))
            return;

        FrontCollection?.AttachStats(stats);
        BackCollection?.AttachStats(stats);
    }
}
