/*
 * Groups the steam providers, consumers and exhausts found on one side of a valve, reports one
 * pressure for that side and passes stats attachment on to its members.
 */
using System.Collections.Generic;
using SeltaVel.Interfaces;
using UnityEngine;

public class SteamEndPointCollection : ISteamEndPointCollection
{
    public List<ISteamProvider> Providers { get; } = new List<ISteamProvider>(1);
    public List<ISteamConsumer> Consumers { get; } = new List<ISteamConsumer>(1);
    public List<SteamExhaust> Exhausts { get; } = new List<SteamExhaust>(1);

    public float Pressure => PressureWithoutValves;

    /// <summary>
    /// Takes the highest pressure across all providers and all consumers, or 0 when both lists are
    /// empty; providers at 3 and 7 with a consumer at 8 give 8.
    /// </summary>
    public float PressureWithoutValves
    {
        get
        {
            var maxPushPressure = 0f;
            for (var i = 0; i < Providers.Count; i++)
                maxPushPressure = Mathf.Max(maxPushPressure, Providers[i].Pressure);


            var maxPullPressure = 0f;
            for (var i = 0; i < Consumers.Count; i++)
                maxPullPressure = Mathf.Max(maxPullPressure, Consumers[i].Pressure);

            return Mathf.Max(maxPushPressure, maxPullPressure);
        }
    }

    /// <summary>
    /// Exhausts are not given the stats.
    /// </summary>
    public void AttachStats(SteamStats stats)
    {
        for (var i = 0; i < Providers.Count; i++)
        {
            var provider = Providers[i];
            provider.AttachStats(stats);
        }

        for (var i = 0; i < Consumers.Count; i++)
        {
            var consumer = Consumers[i];
            consumer.AttachStats(stats);
        }
    }
}
