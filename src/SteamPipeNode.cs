/*
 * Represents one steam pipe network node, holding its pressures, a frame stamp and lists of the
 * endpoints found on the network. PriorToSendingOutFeelers empties every list before a relink, and
 * blocks such as SteamJet re-add themselves as feelers reach them. AttachStats registers the node
 * with a SteamStats and passes the stats to its providers, consumers and valve ends.
 */
using SeltaVel.Core.Help;
using SeltaVel.Interfaces;
using System.Collections.Generic;

public class SteamPipeNode : HeadlessSteamNode, ISteamEndPointCollection, ISteamStatsConnector
{
    public ulong LastFixedUpdateFrame { get; set; }

    public float PressureWithoutValves { get; set; }

    public float Pressure { get; set; }

    public List<ISteamProvider> Providers { get; } = new List<ISteamProvider>();

    public List<ISteamConsumer> Consumers { get; } = new List<ISteamConsumer>();

    public List<SteamExhaust> Exhausts { get; } = new List<SteamExhaust>();

    public List<SteamValveNode> ValveFronts { get; } = new List<SteamValveNode>();

    public List<SteamValveNode> ValveBacks { get; } = new List<SteamValveNode>();

    public List<SteamJet> Jets = new List<SteamJet>();

    public SteamPipeNode(AllConstruct C) : base(C, 1000)
    {
    }

    protected override void OnNodeDestroy()
    {
    }

    public override void PriorToSendingOutFeelers()
    {
        Providers.Clear();
        Consumers.Clear();
        Exhausts.Clear();
        ValveFronts.Clear();
        ValveBacks.Clear();
        Jets.Clear();
    }

    /// <summary>
    /// A false result from AddHeadlessNode ends the call before any endpoint is touched. Exhausts
    /// and Jets are not walked, and a jet is reached through Consumers, where it also registers.
    /// </summary>
    public void AttachStats(SteamStats stats)
    {
        if (!stats.AddHeadlessNode(this))
        {
            return;
        }
        int i = 0;
        int count = Providers.Count;
        while (i < count)
        {
            Providers[i].AttachStats(stats);
            i++;
        }
        int j = 0;
        int count2 = Consumers.Count;
        while (j < count2)
        {
            Consumers[j].AttachStats(stats);
            j++;
        }
        int k = 0;
        int count3 = ValveFronts.Count;
        while (k < count3)
        {
            ValveFronts[k].AttachStats(stats);
            k++;
        }
        int l = 0;
        int count4 = ValveBacks.Count;
        while (l < count4)
        {
            ValveBacks[l].AttachStats(stats);
            l++;
        }
    }
}
