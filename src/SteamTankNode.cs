using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

// ReSharper disable InconsistentlySynchronizedField

public class SteamTankNode : HeadlessSteamNode, ISteamStorageNode {
    /// <summary>
    /// Owns a single tank storage module and the stats connectors found for it. Connections is
    /// emptied before each feeler round and rebuilt by it, and the staged capacity is applied once
    /// the round ends. Attaching stats spreads to every connection.
    /// </summary>
    public SteamStorageModule StorageModule { get; }
    public List<ISteamStatsConnector> Connections { get; } = new List<ISteamStatsConnector>();

    public SteamTankNode(AllConstruct c) : base(c, 100) {
        // Passing AttachStats as the callback means stats given to the module also reach this
        // node's connections.
        StorageModule = new SteamStorageModule(SteamPartType.Tank, AttachStats);
    }


    public override void PriorToSendingOutFeelers() {
        Connections.Clear();
    }

    public override void AfterSendingOutFeelers() {
        StorageModule.SwitchToNewCapacityAndPressure();
    }

    protected override void OnNodeDestroy() { }

    public void AttachStats(SteamStats stats) {
        // If the stats object rejects this node, nothing is forwarded to any connection.
        if (!stats.AddHeadlessNode(this)) return;
        for (int i = 0; i < Connections.Count; i++) {
            Connections[i].AttachStats(stats);
        }
    }
}
