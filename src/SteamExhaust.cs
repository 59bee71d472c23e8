/*
 * Collects steam in a vent and releases all of it at once on each RunVenting call, drawing
 * vented-steam particles at every opening. AddSteam builds up Amount. RunVenting then checks the
 * pressure callback against the optional limit callback. When venting goes ahead, it records the
 * amount in any attached stats, turns it into a per-second Output and resets Amount. Every
 * instance shares one static particle system, which InitParticlesIfNeeded must set up before
 * RunVenting, because that method uses it without a null check.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Effects.Regulation;
using SeltaVel.Effects.Regulation.Particles;
using UnityEngine;

public class SteamExhaust : ISteamConsumer, ISteamStatsConnector
{
    public SteamPartType PartType { get; }
    // Vents never hold any steam under pressure.
    public float Pressure => 0;
    public float Capacity { get; }

    // Amount of unvented steam.
    public float Amount { get; protected set; }

    protected SteamStats Stats;

    // Func that will be used to check if exhaust is blocked.
    protected Func<float> PressureCallback;

    // If this limit is above the current pressure then this exhaust isn't running.
    protected Func<float> LimitCallback;

    public float VentPressure { get; protected set; }

    // For visual output scaling.
    public float Output { get; protected set; }

    public ulong LastFlowFrame { get; set; } = 0;

    public const float MIN_PARTICLE_SIZE = 1;
    public const float MIN_PARTICLE_SPEED = 1;
    public const float MIN_PARTICLE_RATE = 1;
    public const float MAX_PARTICLE_SIZE = 5;
    public const float MAX_PARTICLE_SPEED = 10;
    public const float MAX_PARTICLE_RATE = 5;

    private List<Tuple<Vector3, Vector3>> Openings = new();

    public static void InitParticlesIfNeeded()
    {
        if (SteamVentParticles == null)
        {
            SteamVentParticles = ReusableParticleSystems.Instance.Get("vented steam");
        }
    }

    public static ParticleSystemWrapper SteamVentParticles { get; protected set; }

    public SteamExhaust(Vector3i arrayPosition, Vector3i arrayDirection, SteamPartType partType, Func<float> pressureCallback, Func<float> limitCallback = null)
    {
        PartType = partType;
        Capacity = float.MaxValue;
        PressureCallback = pressureCallback;
        LimitCallback = limitCallback;
        AddOpening(arrayPosition, arrayDirection);
    }

    public void AddOpening(Vector3 position, Vector3 direction)
    {
        // Each opening stores a construct-local point moved back by 0.4 along its direction, along
        // with the direction itself.
        Openings.Add(new Tuple<Vector3, Vector3>(position - 0.4f * direction, direction));
    }

    public void AddSteam(float amountAdded)
    {
        Amount = Mathf.Clamp(Amount + amountAdded, 0, Capacity);
    }

    public void AttachStats(SteamStats stats)
    {
        Stats = stats;
    }

    public void RunVenting(IAllConstructBlock construct, float deltaTime)
    {
        var pressure = PressureCallback.Invoke();
        VentPressure = LimitCallback?.Invoke() ?? 0;

        // With no limit callback, VentPressure is 0, so any non-negative pressure lets stored
        // steam out. Steam held back here stays in Amount for a later call.
        if (Amount == 0 || VentPressure > pressure)
        {
            Output = 0;
            return;
        }

        Stats?.SteamVented.Add(Amount);

        // Output is a rate: 50 units vented over a 0.02 s step gives 2500 per second.
        Output = Amount / deltaTime;
        Amount = 0;

        for (int i = 0; i < Openings.Count; i++)
        {
            var opening = Openings[i];

            // The rate is split evenly across openings and divided by ExhaustMaxSizeAt. For
            // example, 2500 per second through two openings gives 0.125, while 10000 through one
            // opening reaches the 1 endpoint of the interpolations below.
            var outputPerOpening = Output / Openings.Count / SteamConstants.ExhaustMaxSizeAt;

            // The single shared particle system is moved and aimed before each Emit(1), so every
            // opening gets one particle at its own spot and direction.
            SteamVentParticles.Transform.position = construct.SafeLocalToGlobal(opening.Item1);
            SteamVentParticles.Transform.forward = construct.SafeLocalDirectionToGlobalDirection(opening.Item2);
            SteamVentParticles.EmissionRate = Interp.TwoPointsClamped(0, 1, MIN_PARTICLE_RATE, MAX_PARTICLE_RATE, outputPerOpening);
            SteamVentParticles.StartSize = Interp.TwoPointsClamped(0, 1, MIN_PARTICLE_SIZE, MAX_PARTICLE_SIZE, outputPerOpening);
            SteamVentParticles.StartSpeed = Interp.TwoPointsClamped(0, 1, MIN_PARTICLE_SPEED, MAX_PARTICLE_SPEED, outputPerOpening);
            SteamVentParticles.Emit(1);
        }
    }
}
