/*
 * Carries the outcome of a fire request for one weapon slot. Setup resets it; Fired and NotFired
 * set the per-attempt flag, while _firedAny stays true once anything fires; only the first
 * projectile reported is kept. FAILSAFE and TERRAINCHECK pass when no checker is attached.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Weapons;

public class FiredMunitionReturn
{
    private bool _fired;
    protected bool _firedAny;
    public AIFailsafe FailSafe = null;
    public TerrainCheck TerrainCheck = null;
    public int WeaponSlot;

    public SeltaVel.Ftd.Game.Pools.IProjectileFollow ProjectileFired { get; private set; }

    public bool ForceFire { get; set; } = false;

    public SeltaVel.Ftd.DamageLogging.IDamageLogger Gunner { get; set; }

    public bool InteractWithMissiles { get; set; } = false;

    public virtual void Setup(int weaponSlot, SeltaVel.Ftd.DamageLogging.IDamageLogger gunner)
    {
        WeaponSlot = weaponSlot;
        Gunner = gunner;
        ProjectileFired = null;
        _fired = false;
        _firedAny = false;
        if (Gunner == null)
        {
            AdvLogger.LogError("Gunner is null in FiredMunitionReturn.Setup");
        }
    }

    public void SetProjectileFired(SeltaVel.Ftd.Game.Pools.IProjectileFollow fired)
    {
        // Later projectiles are ignored until Setup clears this one.
        if (ProjectileFired == null)
        {
            ProjectileFired = fired;
        }
    }

    public void Fired()
    {
        _fired = true;
        _firedAny = true;
    }

    public void NotFired()
    {
        // Clears only the per-attempt flag; _firedAny is reset only by Setup.
        _fired = false;
    }

    public bool GetFired()
    {
        return _fired;
    }

    public bool GetFiredAny()
    {
        return _firedAny;
    }

    /// <summary>
    /// Does nothing here; ManualFiredMunitionReturn overrides it to record the reason.
    /// </summary>
    public virtual void CantFire(CantFireReason reason)
    {
    }

    public bool FAILSAFE(ConstructableWeapon CW)
    {
        if (FailSafe == null)
        {
            return true;
        }
        return FailSafe.Check(CW);
    }

    public bool TERRAINCHECK(ConstructableWeapon CW)
    {
        if (TerrainCheck == null)
        {
            return true;
        }
        return TerrainCheck.Check(CW);
    }
}
