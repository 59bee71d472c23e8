/*
 * Holds an amount of steam within a capacity and derives pressure from how full it is. Capacity
 * changes are staged in NewCapacity and applied together by SwitchToNewCapacityAndPressure, which
 * also clamps the amount. Stats attachment is handed to the callback the owner supplied.
 */
using System;
using UnityEngine;

public class SteamStorageModule : ISteamProvider, ISteamStatsConnector, ISteamConsumer {
    public SteamPartType PartType { get; }

    public float Capacity { get; set; }
    public float Amount { get; set; }
    public float Pressure { get; private set; }

    /// <summary>
    /// NewCapacity is staged here and takes effect only when SwitchToNewCapacityAndPressure runs.
    /// </summary>
    public float NewCapacity;
    #region LastFlowFrame

    public ulong LastFlowFrame { get; set; }

    #endregion

    public float VentPressure => 0;

    protected Action<SteamStats> AttachStatsCallback { get; }

    public SteamStorageModule(SteamPartType partType, Action<SteamStats> attachStatCallback) {
        PartType = partType;
        AttachStatsCallback = attachStatCallback;
    }

    public void AddSteam(float amountToAdd) {
        SetAmount(Amount + amountToAdd);
    }

    public float TakeSteam(float amountToTake) {
        // The returned amount is clipped to what is stored: asking 5 from 3 returns 3 and leaves
        // 0.
        float amountTaken = Math.Min(Amount, amountToTake);
        SetAmount(Amount - amountToTake);
        return amountTaken;
    }

    public void SwitchToNewCapacityAndPressure() {
        Capacity = NewCapacity;
        Amount = Mathf.Clamp(Amount, 0, Capacity);
        // Pressure is 10 times the fill fraction, capped at 10, e.g. 40 of 100 gives 4.
        Pressure = Mathf.Min(10 * Amount / Capacity, 10);

        // Staging is cleared so the next capacity starts from zero.
        NewCapacity = 0;
    }

    public void SetAmount(float amount) {
        Amount = Mathf.Clamp(amount, 0, Capacity);
        Pressure = Mathf.Min(10 * Amount / Capacity, 10);
    }

    public void AttachStats(SteamStats stats) {
        AttachStatsCallback.Invoke(stats);
    }
}
