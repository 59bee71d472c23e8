/*
 * Models one side of a turbine generator as a steam consumer. A small steam buffer sets its
 * pressure, and the steam it uses becomes stored kinetic energy, which friction and energy output
 * drain. Segments fill the Feeler fields during a rebuild bracketed by BeforeFeelers and
 * AfterFeelers. UpdateOutputs then derives rates from pressure and kinetic fraction, and
 * RunFixedUpdate applies them for one tick.
 */
using SeltaVel.Core.Help;
using SeltaVel.Interfaces;
using UnityEngine;

public class SteamTurbineBody : ISteamConsumer
{
    public ISteamEndPointCollection Connection;
    public ISteamProvider DirectConnection;
    public int FeelerBlades;
    public int FeelerFriction;
    public float FeelerMaxKinetic;

    public SteamTurbineBody(SteamTurbineNode node)
    {
        Node = node;
        // The buffer holds one tenth of a second at the size's maximum steam rate.
        Capacity = Node.Size.TurbineMaxSteamPerSec / 10;
        MaxKinetic = 0;
    }

    public SteamTurbineNode Node { get; }
    public SteamPartType PartType => SteamPartType.TurbineGenerator;
    public int BladeCount { get; protected set; }
    public float MaxKinetic { get; protected set; }
    public float FrictionParts { get; set; }

    public float CurrentKinetic { get; set; }
    public float MaxEnergyCreated { get; set; }
    public float EnergyCreated { get; set; }

    public float MaxSteamPerSec { get; set; }
    public float CurrentFriction { get; set; }
    public float SteamEfficiency { get; set; }
    public float ProcessedPerBlade { get; protected set; }
    public bool HasStandaloneFlow { get; set; }
    public float Capacity { get; }
    public float Amount { get; protected set; }
    public float Pressure { get; protected set; }
    public ulong LastFlowFrame { get; set; }
    public float VentPressure => 0;
    /// <summary>
    /// With no blades the drop per blade reads 10, the top of the pressure scale.
    /// </summary>
    public float PressureDropPerBlade => BladeCount == 0 ? 10 : Pressure / BladeCount;
    public float KineticFraction => MaxKinetic == 0 ? 0 : CurrentKinetic / MaxKinetic;
    public float MaxRpm => 3000;

    public void BeforeFeelers()
    {
        Connection = null;
        DirectConnection = null;
        HasStandaloneFlow = false;
        FeelerMaxKinetic = 0;
    }

    public void AfterFeelers()
    {
        BladeCount = FeelerBlades;
        MaxKinetic = FeelerMaxKinetic;
        // A small turbine subtracts half a friction part and any other size a whole one, so three
        // size S segments give 2.5 parts.
        FrictionParts =
            FeelerFriction - (Node.Size == SteamSize.S
                ? 0.5f
                : 1f);
        // The feeler sums are zeroed so the next rebuild builds them up from nothing.
        FeelerBlades = 0;
        FeelerMaxKinetic = 0;
        FeelerFriction = 0;

        CurrentKinetic = Mathf.Min(CurrentKinetic, MaxKinetic);
    }

    public void AddSteam(float amountAdded)
    {
        AddSteam(amountAdded, true);
    }

    public void AddSteam(float amountAdded, bool addToStats)
    {
        Amount = Mathf.Min(Amount + amountAdded, Capacity);
        // Pressure runs 0 to 10 with the buffer fill: 30 in a buffer of 60 gives 5.
        Pressure = Mathf.Min((10f * Amount) / Capacity, 10f);

        if(addToStats)
            Node.GoverningBlock.Stats?.TurbineSteamUsed.Add(amountAdded);
    }

    public void LoadSaved(float steamFraction, float energyFraction)
    {
        AddSteam(Capacity * steamFraction, false); // Do not add to stats, these are pre-existing
        CurrentKinetic = MaxKinetic * energyFraction;
        UpdateOutputs();
    }

    public void AttachStats(SteamStats stats)
    {
        Node.AttachStats(stats);
    }

    public void RunFixedUpdate(float deltaTime, float availableFraction)
    {
        EnergyCreated = MaxEnergyCreated * availableFraction;
        var usedFrictionPower = CurrentFriction * deltaTime;
        var usedEnergyPower = EnergyCreated * deltaTime;

        // Friction and output drain kinetic first; steam use is then capped by the buffer, the
        // per-tick rate and the room left below MaxKinetic.
        var kineticAfterLoads = Mathf.Max(0f, CurrentKinetic - usedFrictionPower - usedEnergyPower);
        var spaceForKinetic = MaxKinetic - kineticAfterLoads;

        var steamUsed = Mathf.Min(new []
        {
            Amount,
            MaxSteamPerSec * deltaTime,
            spaceForKinetic
        });

        var kineticCreated = steamUsed * SteamEfficiency;
        CurrentKinetic = Mathf.Clamp(kineticAfterLoads + kineticCreated, 0, MaxKinetic);
        Amount = Mathf.Max(0, Amount - steamUsed);
        Pressure = Mathf.Min((10f * Amount) / Capacity, 10f);

        var stats = Node.GoverningBlock.Stats;
        if (stats != null)
        {
            stats.TurbineFrictionLoss.Add(usedFrictionPower);
            stats.TurbineKineticCreated.Add(kineticCreated);
            // Steam that did not become kinetic energy is counted as vented.
            stats.SteamVented.Add(steamUsed - kineticCreated);
        }
    }

    public void UpdateOutputs()
    {
        UpdateKineticPerSteam();
        // Above pressure 1, 0.01 is added before scaling to a 0 to 1 fraction, so pressure 5
        // allows 0.501 of the maximum steam rate.
        var pressureMinusHole = ((Pressure > 1 ? 0.01f : 0) + Pressure) / 10f;
        var pressureFraction = Mathf.Clamp01(pressureMinusHole);
        MaxSteamPerSec = Node.Size.TurbineMaxSteamPerSec * pressureFraction;
        MaxEnergyCreated = Mathf.Clamp01(KineticFraction) * MaxSteamPerSec * SteamEfficiency;
        // Friction grows with the square root of the kinetic fraction: at a quarter of MaxKinetic
        // it is half the full-speed friction.
        CurrentFriction = Mathf.Sqrt(KineticFraction) * FrictionParts * Node.Size.TurbineFrictionPerPart;
    }

    protected void UpdateKineticPerSteam()
    {
        // Interpolates between the two blade-factor constants as the pressure drop per blade goes
        // from 0 to 5, clamped outside that range.
        ProcessedPerBlade =
            Interp.TwoPointsClamped(0f,
                5f,
                SteamConstants.MinTurbineBladeFactor, SteamConstants.MaxTurbineBladeFactor, PressureDropPerBlade);
        // Each blade takes its share of what is left, so 0.2 per blade over 3 blades gives 1 -
        // 0.8^3 = 0.488.
        SteamEfficiency = 1f - Mathf.Pow(1 - ProcessedPerBlade, BladeCount);
    }
}
