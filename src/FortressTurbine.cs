/*
 * Fortress turbine that stores power. A recurring power request refills a reserve capped at 10000,
 * and UsePowerToStayAloft drains that reserve and returns the part of the demand it could not
 * cover. The gain factor set during each drain also drives the smoke colour and the tooltip's
 * multiplier line. When the block becomes available it registers with the turbine store, the
 * recurring power users and the late-update scheduler, and it undoes all three when it is lost.
 * Smoke is only spawned outside unit testing.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Threading;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class FortressTurbine : Block
{
    /// <summary>
    /// The reserve starts full.
    /// </summary>
    private float _powerReserve = 10000;
    private float _maxPowerReserve = 10000;
    public static  ILocFile _locFile;

    private ParticleSystem _smoke;
    /// <summary>
    /// Written by UsePowerToStayAloft and read by UpdateParticles and the tooltip; it stays 0 until
    /// the first drain.
    /// </summary>
    private float _powerUseGainFactor;
    private PowerRequestRecurring _powerUse;
    private MPerformance _performanceOptions;
    /// <summary>
    /// Its Get and Set are handed to the recurring power request.
    /// </summary>
    public PowerUserData PriorityData { get; set; } = new PowerUserData(34852);
    public FortressTurbine()
    {
    }
    static FortressTurbine()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("Subobjects_FortressTurbine");
    }

    public override void BlockStart()
    {
        base.BlockStart();

        // IdealUsage reports how much power the request wants, and Use takes whatever power is
        // allocated.
        _powerUse = new PowerRequestRecurring(this, PowerRequestType.FortressTurbine, PriorityData.Get, PriorityData.Set)
        {
            fnCalculateIdealPowerUse = IdealUsage,
            fnUseAllocatedPower = Use
        };

        if (!Constants.Get.IsUnitTesting)
        {
            SpawnSmoke();
        }

        // Supplies the particle factor that scales the smoke emission rate.
        _performanceOptions = ProfileManager.Instance.GetModule<MPerformance>();
    }

    private void SpawnSmoke()
    {
        // The smoke is placed 0.8 below the block and turned 90 degrees about X. It is then
        // registered as a carried object at the block's local position and rotation.
        this._smoke =
            R_Blocks.FortressTurbineGreenSmoke.InstantiateACopy(this.GameWorldPosition, this.GameWorldRotation,
                new Vector3(0f, -0.8f, 0f), Quaternion.Euler(90f, 0f, 0f)).GetComponent<ParticleSystem>();
        this.GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject<CarriedObjectReference>(
                new CarriedObjectReference(this, this._smoke.gameObject, (Vector3) this.LocalPosition, this.LocalRotation, LevelOfDetail.FMinus));
    }

    private void IdealUsage(IPowerRequestRecurring request)
    {
        // Asks only for the room left in the reserve, so a full reserve asks for 0.
        request.IdealPower = this._maxPowerReserve - this._powerReserve;
    }

    /// <summary>
    /// All allocated power is reported as used, even when the cap discards some. For example,
    /// reserve 9900 and allocation 300 give reserve 10000 and PowerUsed 300.
    /// </summary>
    public void Use(IPowerRequestRecurring request)
    {
        this._powerReserve += request.PowerAllocated;
        this._powerReserve = Mathf.Min(this._powerReserve, this._maxPowerReserve);
        request.PowerUsed = request.PowerAllocated;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.iBlockTypeStorage.FortressTurbinesStore.Add(this);
            MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(_powerUse);
            MainConstruct.SchedulerRestricted.RegisterForLateUpdate(UpdateParticles);
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.iBlockTypeStorage.FortressTurbinesStore.Remove(this);
            MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(_powerUse);
            MainConstruct.SchedulerRestricted.UnregisterForLateUpdate(UpdateParticles);
        }
    }

    public float UsePowerToStayAloft(float powerUseAskedFor)
    {
        float shortfall = 0f;

        // The factor comes from powerUseAskedFor/40 fed through Interp.TwoPoints with points (0,
        // 0.25) and (100, 10), then clamped to 0.1..10.
        this._powerUseGainFactor = Interp.TwoPoints(new Vector2(0f, 0.25f), new Vector2(100f, 10f),
            powerUseAskedFor/40f);
        this._powerUseGainFactor = Mathf.Clamp(this._powerUseGainFactor, 0.1f, 10f);
        // Worked example: asked 100 with factor 2 gives scaledCost 200. A reserve of 150 covers
        // 150, so coveredFraction is 0.75 and the shortfall is 25 in unscaled units. The reserve
        // then goes to -50 and is clamped to 0.
        float scaledCost = powerUseAskedFor*this._powerUseGainFactor;
        float coveredCost = Mathf.Min(scaledCost, this._powerReserve);
        float coveredFraction;

        // Guards against divide by zero when nothing is asked for; coveredFraction is then 0, so the return
        // is 0 as well.
        if (scaledCost == 0f)
        {
            coveredFraction = 0f;
        }
        else
        {
            coveredFraction = coveredCost/scaledCost;
        }
        shortfall = powerUseAskedFor*(1f - coveredFraction);

        // Subtracts the whole scaled cost rather than the covered part; the next line keeps the
        // reserve from going below zero.
        this._powerReserve -= scaledCost;
        this._powerReserve = Mathf.Max(0f, this._powerReserve);
        return shortfall;
    }

    /// <summary>
    /// A gain factor of 0.25 or less gives a blend of 0 (green) and 10 gives 1 (red). Allocated
    /// power is clamped to 0..200 before use. At 200, speed 50 clamps to 6 and the rate is 40 times
    /// ParticleFactor. At 2, speed 0.5 rises to 1.
    /// </summary>
    private void UpdateParticles()
    {
        var main = _smoke.main;
        var emission = _smoke.emission;
        
        float colourBlend = Interp.TwoPoints(new Vector2(0.25f, 0f), new Vector2(10f, 1f), this._powerUseGainFactor);
        Color startColor = new Color(colourBlend, 1f - colourBlend, 0.2f, 0.4f);
        main.startColor = startColor;
        float clampedPower = Mathf.Clamp(_powerUse.PowerAllocated, 0f, 200f);
        float particleSpeed = clampedPower*0.25f;
        main.startSpeed = Mathf.Clamp(particleSpeed, 1f, 6f);
        emission.rateOverTime = clampedPower*0.2f*this._performanceOptions.ParticleFactor;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.InfoOnly = true;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Fortress turbine", true),
            _locFile.Get("SpecialDescription", "Keeps the fortress flying and intact. The fortress will begin to disintegrate if the power in reserve runs out", true));
        tip.Add(Position.Right, _locFile.Format("Return_PowerInReserve", "Power in reserve: {0} of {1}",
            Mathf.RoundToInt(this._powerReserve), Mathf.RoundToInt(this._maxPowerReserve)));
        // Multiplying by 100, rounding and dividing back shows the factor to two decimals.
        tip.Add(Position.Right, _locFile.Format("Return_PowerUseMultiplier", "Power use multiplier (build more to improve): {0}", Mathf.Round(_powerUseGainFactor*100f)/100f));

        tip.Add(Position.Right, _locFile.Format("Return_PowerDrawPerFrame", "Power draw per frame: {0}",
			this._powerUse.PowerAllocated));
    }
}
