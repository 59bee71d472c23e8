/*
 * Burns construct material into steam held in the boiler's storage module, which connected turbine
 * bodies draw from. A rebuild calls PriorToSendingOutFeelers, which clears links and stages a
 * capacity, then AfterSendingOutFeelers, which applies that capacity and recomputes the burn
 * figures; RunFixedUpdate does nothing between the two. Each tick it burns just enough to refill
 * the store to TargetAmount, within the burn rate.
 */
using System.Collections.Generic;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class SteamBoilerNode : GovernedNode<SteamBoilerController>, ISteamStorageNode
{
    /// <summary>
    /// Cleared at the start of a rebuild and set again by UpdateBurnStats.
    /// </summary>
    private bool _isReady;
    public List<ISteamStatsConnector> Connections { get; } = new List<ISteamStatsConnector>();


    public SteamStorageModule StorageModule { get; }
    public float MaxMatPerSec { get; set; }

    public float BurnRate { get; private set; }
    public float MatPerSec { get; private set; }
    public float SteamOutput { get; private set; }
    public float TargetAmount { get; private set; }
    public float MaxPressure { get; private set; }
    public float LastBurned { get; private set; }

    public SteamSize Size { get; }

    public SteamBoilerNode(AllConstruct C, SteamBoilerController B) : base(C, 100, B)
    {
        // The module gets AttachStats as a callback, and the controller's storage data is pointed
        // at this same module.
        StorageModule = new SteamStorageModule(SteamPartType.BoilerController, AttachStats);
        Size = GoverningBlock.Size;
        GoverningBlock.StorageData.Storage = StorageModule;
    }

    protected override void OnNodeDestroy() { }


    public override void PriorToSendingOutFeelers()
    {
        _isReady = false;
        MaxMatPerSec = 0;
        Connections.Clear();
        // Only size L sets a capacity and a burn rate here; at any other size MaxMatPerSec stays
        // 0, so MatPerSec clamps to 0 and nothing burns.
        if (Size == SteamSize.L)
        {
            StorageModule.NewCapacity = Size.BoilerCapacity;
            MaxMatPerSec = Size.BoilerMatPerSec;

            if (!GoverningBlock.WasLoaded) // Initial load of capacity and pressure
            {
                // Saved pressure runs 0 to 10, so capacity 1000 with pressure 5 adds 500;
                // WasLoaded stops later rebuilds from adding it again.
                StorageModule.Amount += Size.BoilerCapacity * GoverningBlock.StorageData.SavedPressure / 10;
                GoverningBlock.WasLoaded = true;
            }
        }
    }

    public override void AfterSendingOutFeelers()
    {
        StorageModule.SwitchToNewCapacityAndPressure();

        UpdateBurnStats();
    }

    public void UpdateBurnStats()
    {
        BurnRate = GoverningBlock.Data.BurnRate;
        MatPerSec = Mathf.Clamp(MaxMatPerSec * BurnRate, 0, MaxMatPerSec);
        MaxPressure = 10;
        // With MaxPressure fixed at 10 this is the full Capacity.
        TargetAmount = Mathf.Clamp(StorageModule.Capacity * MaxPressure / 10, 0, StorageModule.Capacity);
        SteamOutput = MatPerSec * SteamConstants.SteamPerMaterial;
        _isReady = true;
    }


    public void RunFixedUpdate(float deltaTime)
    {
        if (GoverningBlock == null || !_isReady)
            return;

        var steamCapacityRemaining = TargetAmount - StorageModule.Amount;
        var materialsDesiredByEngine = steamCapacityRemaining / SteamConstants.SteamPerMaterial;
        // Both the room left in the store and the per-tick burn rate cap the burn; a full store
        // gives a negative value that clamps to 0.
        var matsToBurn = Mathf.Max(Mathf.Min(materialsDesiredByEngine, MatPerSec * deltaTime), 0);
        // The burn is reduced by the amount the material call returns, and only what remains
        // becomes steam.
        matsToBurn -= MainConstruct.GetForce().Material.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(matsToBurn);
        LastBurned = matsToBurn / deltaTime;
        if (matsToBurn > 0)
        {
            var steamCreated = GenerateSteam(matsToBurn);
            if (GoverningBlock.Stats != null)
            {
                GoverningBlock.Stats.BoilerMatsBurned.Add(matsToBurn);
                GoverningBlock.Stats.BoilerSteamCreated.Add(steamCreated);
            }
        }
        GoverningBlock.GenerateHeat(matsToBurn);
    }

    private float GenerateSteam(float materialsBurned)
    {
        var steamGenerated = materialsBurned * SteamConstants.SteamPerMaterial;
        StorageModule.AddSteam(steamGenerated);
        return steamGenerated;
    }

    public void AttachStats(SteamStats stats)
    {
        // When AddGovernedNode returns false the walk stops here and the connections are not
        // visited.
        if (!stats.AddGovernedNode<SteamBoilerController>(this))
            return;

        for (var i = 0; i < Connections.Count; i++)
        {
            var connection = Connections[i];
            connection.AttachStats(stats);
        }
    }
}
