/*
 * Drives the three weapons of a synthetic test unit. Awake stamps the start time, adds cannon,
 * missile and laser components, points each back at this object and loads their scripted firing
 * sequences. Each RunUpdate, called by the owning test unit, recomputes the difficulty factors
 * from elapsed test time, then copies time, gunner, target position, target velocity and its own
 * position into each weapon before running it; the weapons read the factors back through
 * iWeaponSystem.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

public class TestUnitWeaponSystems : MonoBehaviour, I_SubWeaponSystem_WeaponSystems
{
    /// <summary>
    /// Localisation file shared by every instance for the phase labels in the firing sequences.
    /// </summary>
    public static ILocFile _locFile;

    /// <summary>
    /// Time.time at Awake; the zero point for TestTime.
    /// </summary>
    private float _createTime;

    /// <summary>
    /// Update order is cannon, laser, then missile, which differs from the order the components are
    /// added.
    /// </summary>
    private List<TestUnitWeaponSystemsBase> _weapons = new List<TestUnitWeaponSystemsBase>();

    static TestUnitWeaponSystems()
    {
        TestUnitWeaponSystems._locFile = Loc.GetFile("Qualification_TestUnitWeaponSystems");
    }

    public float FirePeriodFactor
    {
        get;
        private set;
    }

    public float InaccuracyFactor
    {
        get;
        private set;
    }

    public float DamageFactor
    {
        get;
        private set;
    }

    public float APFactor
    {
        get;
        private set;
    }

    public float InitialFiringsFactor
    {
        get;
        private set;
    }

    public float VelocityFactor
    {
        get;
        private set;
    }

    public TestUnitWeaponSystemsLaser Laser
    {
        get;
        private set;
    }

    public TestUnitWeaponSystemMissile Missile
    {
        get;
        private set;
    }

    public TestUnitWeaponSystemsCannon Cannon
    {
        get;
        private set;
    }

    public SeltaVel.Ftd.DamageLogging.IDamageLogger GunnerReward
    {
        get;
        set;
    }

    public Vector3 TargetPosition
    {
        get;
        set;
    }

    public Vector3 TargetVelocity
    {
        get;
        set;
    }

    public I_WeaponSystem_TestUnit iTestUnit
    {
        get;
        set;
    }

    public float TestTime
    {
        get
        {
            // Seconds since Awake; for example 90 when Awake ran at Time.time 10 and it is now
            // 100.
            return Time.time - this._createTime;
        }
    }

    public void Awake()
    {
        this._createTime = Time.time;
        this.Cannon = base.gameObject.AddComponent<TestUnitWeaponSystemsCannon>();
        this.Missile = base.gameObject.AddComponent<TestUnitWeaponSystemMissile>();
        this.Laser = base.gameObject.AddComponent<TestUnitWeaponSystemsLaser>();
        this.Cannon.iWeaponSystem = this;
        this.Missile.iWeaponSystem = this;
        this.Laser.iWeaponSystem = this;
        this._weapons.Add(this.Cannon);
        this._weapons.Add(this.Laser);
        this._weapons.Add(this.Missile);
        // Runs last because it assigns FiringPattern on the three components created above;
        // earlier those properties are still null.
        this.GenerateFiringPatterns();
    }

    private void GenerateFiringPatterns()
    {
        // Builds one pattern queue per weapon in call order, looking each label up by key with the
        // English text as fallback. Every queue ends with a sustained-fire entry labelled as
        // lasting forever, then a Pause labelled as finished.
        QualFiringPatternManager missilePattern = new QualFiringPatternManager();
        // The missile queue opens with a Pause labelled as loading, then single shots of IR_3,
        // IR_4 and IR_5 before the sustained and named patterns.
        missilePattern.Pause(30f, TestUnitWeaponSystems._locFile.Get("String_LoadingMissileBatteries", "Loading missile batteries...", true));
        missilePattern.SingleFire(5f, enumDefaultMissiles.IR_3, TestUnitWeaponSystems._locFile.Get("String_TestingShortMissile", "Testing short missile", true));
        missilePattern.SingleFire(5f, enumDefaultMissiles.IR_4, TestUnitWeaponSystems._locFile.Get("String_TestingMediumMissile", "Testing medium missile", true));
        missilePattern.SingleFire(5f, enumDefaultMissiles.IR_5, TestUnitWeaponSystems._locFile.Get("String_TestingLongMissile", "Testing long missile", true));
        missilePattern.SustainedFire(20f, 5f, enumDefaultMissiles.IR_3, TestUnitWeaponSystems._locFile.Get("String_TestingSustainedFire", "Testing sustained fire", true));
        missilePattern.Pause(10f, TestUnitWeaponSystems._locFile.Get("String_ReloadingBattery", "Reloading battery", true));
        missilePattern.MX_MantisPattern(1, 1f);
        missilePattern.MX_MantisPattern(2, 2f);
        missilePattern.MX_RipplePattern(1, 1f);
        missilePattern.MX_MantisPattern(3, 3f);
        missilePattern.MX_RipplePattern(2, 2f);
        missilePattern.MX_PorcupinePattern(1, 1f);
        missilePattern.MX_MantisPattern(4, 4f);
        missilePattern.MX_RipplePattern(3, 3f);
        missilePattern.MX_PorcupinePattern(2, 2f);
        missilePattern.MX_PorcupinePattern(3, 3f);
        missilePattern.SustainedFire(10000f, 3f, enumDefaultMissiles.IR_5, TestUnitWeaponSystems._locFile.Get("String_SustainedFireForever", "Sustained fire forever!", true));
        missilePattern.Pause(1f, TestUnitWeaponSystems._locFile.Get("String_MissileFireFinished", "Missile fire finished", true));
        QualFiringPatternManager cannonPattern = new QualFiringPatternManager();
        cannonPattern.SustainedCannonFire(20f, 1f, 100f, 3f, 90f, 4f, TestUnitWeaponSystems._locFile.Get("String_LowCalibreKineticRounds", "Warming up with low calibre kinetic rounds", true));
        cannonPattern.Cannon_BreakthroughPattern(1, 1f);
        cannonPattern.Cannon_BreakthroughPattern(2, 1.5f);
        cannonPattern.Cannon_BreakthroughPattern(3, 2f);
        cannonPattern.Cannon_BreakthroughPattern(4, 3f);
        cannonPattern.Cannon_OblitoratorPattern(1, 1f);
        cannonPattern.Cannon_VolleyPattern(1, 1f);
        cannonPattern.Cannon_OblitoratorPattern(2, 2f);
        cannonPattern.Cannon_VolleyPattern(2, 2f);
        cannonPattern.Cannon_BreakthroughPattern(5, 4f);
        cannonPattern.Cannon_OblitoratorPattern(3, 3f);
        cannonPattern.SustainedCannonFireExplosiveAP_Rapid(10000f, 1200f, 5f, TestUnitWeaponSystems._locFile.Get("String_RapidfireForever", "Exp.AP. Rapidfire forever!", true));
        cannonPattern.Pause(1f, TestUnitWeaponSystems._locFile.Get("String_CannonFireFinished", "Cannon fire finished", true));
        QualFiringPatternManager laserPattern = new QualFiringPatternManager();
        // The laser queue opens with a Pause labelled as preparing; the numbered Lancer, Starburst
        // and Beluga entries follow in exactly this order.
        laserPattern.Pause(60f, TestUnitWeaponSystems._locFile.Get("String_PreparingTheLaser", "Preparing the laser", true));
        laserPattern.LAS_LancerPattern(1);
        laserPattern.LAS_LancerPattern(2);
        laserPattern.LAS_StarburstPattern(1, 1f);
        laserPattern.LAS_LancerPattern(3);
        laserPattern.LAS_LancerPattern(4);
        laserPattern.LAS_StarburstPattern(2, 1.5f);
        laserPattern.LAS_LancerPattern(5);
        laserPattern.LAS_LancerPattern(6);
        laserPattern.LAS_StarburstPattern(3, 2f);
        laserPattern.LAS_BelugaPattern(1);
        laserPattern.LAS_BelugaPattern(2);
        laserPattern.LAS_BelugaPattern(3);
        laserPattern.LAS_StarburstPattern(4, 2.5f);
        laserPattern.LAS_StarburstPattern(5, 3f);
        laserPattern.LAS_StarburstPattern(6, 4f);
        laserPattern.SustainedLaserFire_RapidSniper(100000f, 1000f, 10f, TestUnitWeaponSystems._locFile.Get("String_RapidLaserForever", "Rapid Laser forever!", true));
        laserPattern.Pause(1f, TestUnitWeaponSystems._locFile.Get("String_LaserFireFinished", "Laser fire finished", true));
        this.Missile.FiringPattern = missilePattern;
        this.Cannon.FiringPattern = cannonPattern;
        this.Laser.FiringPattern = laserPattern;
    }

    public void RunUpdate()
    {
        // Difficulty rises with time: growth doubles every minute, so at 2 minutes damage is 4x,
        // inaccuracy a quarter, and velocity, armour piercing and initial firings are each 1.5x.
        float minutes = this.TestTime / 60f;
        float growth = Mathf.Pow(2f, minutes);
        this.DamageFactor = 1f * growth;
        this.InaccuracyFactor = 1f / growth;
        this.VelocityFactor = 1f + 0.25f * minutes;
        this.APFactor = 1f + 0.25f * minutes;
        // Only whole minutes feed the fire period factor, so it changes in steps at each minute
        // mark.
        this.FirePeriodFactor = SeltaVel.Core.Help.Adjustments.BiM(1f, (int)minutes, 0.9f);
        this.InitialFiringsFactor = 1f + 0.25f * minutes;
        foreach (TestUnitWeaponSystemsBase current in this._weapons)
        {
            // Weapons hold their own copies of these values, so they are refreshed every update
            // before each weapon runs; TestTime stays the same across the loop because Time.time
            // is fixed within a frame.
            current.TestTime = this.TestTime;
            current.GunnerReward = this.GunnerReward;
            current.TargetPosition = this.TargetPosition;
            current.TargetVelocity = this.TargetVelocity;
            // Every weapon fires from this object's current world position.
            current.FiringPoint = base.transform.position;
            current.RunUpdate();
        }
    }
}
