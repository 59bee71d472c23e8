using SeltaVel.Blocks.Weapons;
using SeltaVel.Core.Help;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.All;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Common.CarriedObjects;

public class WorldWarCannon : WorldWarCannonBase
{
    public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("ACGuns_WorldWarCannon");

    // the settings from the shell, for this shell type we only have to worry about kinetic damage, AP and explosive power
    private float m_QuantityAmmoUse = 0.0f;
    private float m_ExplosiveDamage = 0.0f;
    private float m_ExplosiveRadius = 0.0f;
    protected WeaponConfig m_WeaponConfig = null;
    private float m_ShellLifeTime = 0.0f; // used both for 'wearing out' a round and calculating effective range

    private enumProjectileMeshType m_ShellMeshType = enumProjectileMeshType.unset;

    private bool m_UseTimedFuse = false;
    private float m_FuseTime = float.PositiveInfinity;
    private const float FUSE_TIME_RESET_DELAY = 2.0f;
    private float _lastFuseTimeSet = 0.0f;

    private Color m_TracerColor = Color.white;

    // start, only called if block is placed during play
    public override void WeaponStart()
    {
        base.WeaponStart();

        // reset cartridge state
        ButtonShape.Init(false);
    }

    // state control
    protected override void ResetGunToInitialState()
    {
        base.ResetGunToInitialState();
        m_FuseTime = float.PositiveInfinity;
    }

    // when a construct is built/decomposed, add it to the list
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
            MainConstruct.iBlockTypeStorage.SimpleCannonStore.Add(this);
        else if (change.IsLostToConstructOrConstructLost)
            MainConstruct.iBlockTypeStorage.SimpleCannonStore.Remove(this);
    }

    // fill up the rounds
    protected override bool TryReload(int alreadyPaidCount = 0)
    {
        // A queued reload from clip stores takes priority, unless this call is already paid for by
        // the caller.
        if (MainConstruct.MunitionsWaitingToBeLoaded && alreadyPaidCount == 0) // clip stores can mess things up, but we need to reload our own shells
            return false;

        int queueCounter = 0;

        while (!IsFullyLoaded)
        {
            if (alreadyPaidCount == 0)
            {
                // Each slot pays an equal share of the full load cost, e.g. 10 ammo over 5 shells
                // is 2 per slot.
                float demand = m_QuantityAmmoUse / TotalShellsCapacity;
                StoresAvailability SA = MainConstruct.StorageRestricted.Ammo.TakeIfPossible(demand);

                if (SA != StoresAvailability.Yes)
                    return false;
            }
            else
            {
                // Prepaid reloads stop after exactly the number of slots already paid for, even if
                // the gun is not full.
                if (queueCounter >= alreadyPaidCount)
                    return true;
            }

            // Slots are filled with null because this gun does not use a shell model; the shots
            // are built from item settings at fire time.
            m_LoadedShells.Enqueue(null); // fill up those slots
            queueCounter++;
        }
        return true;
    }

    // shoot with specified shell; in the base class the shell is always nencessary, doing the shooting on its own is only catthed here
    protected override bool SpecificFireShell(Vector3 TheFirePoint, FiredMunitionReturn FMR, IDamageLogger gunner, ShellModel CustomShellToFire)
    {
        // velocity of the shell consists of velocity created by the gun and the one it inherits from the construct
        Vector3 vel = m_WeaponConfig.GetVelocityVector(GetFireDirection(), ((IAllConstructBlock)MainConstruct).PartPhysicsRestricted.iVelocities.VelocityVector);

        // The autocannon mesh value has no direct match in SimpleProjectileType, so it is mapped
        // to AdvCannonSmall; every other mesh value is cast straight across.
        SimpleProjectileType spt; // because the simple cannon and auto cannon share base values we need some non-eqwuivalent item types, this converts them
        switch (m_ShellMeshType)
        {
            case enumProjectileMeshType.autocannonshell:
                spt = SimpleProjectileType.AdvCannonSmall;
                break;
            default:
                spt = (SimpleProjectileType)m_ShellMeshType;
                break;
        }

        PooledProjectile shell;

        {
            // Both paths take the same arguments; caliber is converted from millimetres to metres,
            // e.g. 100 becomes 0.1.
            if(Network.isServer) // server does some smart stuff to keep all MP users updated
                shell = Pooler.GetPool<ProjectilePool>().ActivateHereMP(TheFirePoint, vel, m_WeaponConfig.KineticDamage, m_WeaponConfig.ArmourPiercing, Caliber / 1000.0f, 1.0f, new UnityEngine.Vector3(m_TracerColor.r, m_TracerColor.g, m_TracerColor.b), m_ShellLifeTime, spt);
            else
                shell = Pooler.GetPool<ProjectilePool>().ActivateHere(TheFirePoint, vel, m_WeaponConfig.KineticDamage, m_WeaponConfig.ArmourPiercing, Caliber / 1000.0f, 1.0f, new UnityEngine.Vector3(m_TracerColor.r, m_TracerColor.g, m_TracerColor.b), m_ShellLifeTime, spt);
        }
        
        // Restores the real mesh type after the projectile was activated with the mapped
        // projectile type.
        shell.SetMeshType(m_ShellMeshType); // and correct it back
        shell.LifeTime = m_ShellLifeTime;

        shell.SetExplosiveStats(m_ExplosiveDamage, m_ExplosiveRadius);

        shell.SetGunner(gunner);

        shell.InteractWithMissiles = FMR.InteractWithMissiles;

        if (m_UseTimedFuse)
        {
            shell._pState.Fusing.UseTimeDelay = true;
            // If the fuse time was last set more than 2 seconds ago, the shell gets an infinite
            // delay, so a stale fuse time is never used.
            if (GameTimer.Instance.TimeCache - _lastFuseTimeSet > FUSE_TIME_RESET_DELAY) // guns get reset if their fuse time hasn't been set for a while
                shell._pState.Fusing.TimeDelay = float.PositiveInfinity;
            else
                shell._pState.Fusing.TimeDelay = m_FuseTime;
        }

        FMR.SetProjectileFired(shell);

        shell.Run();

        // Ammo is reported to the gunner as material, using the per-shell cost.
        gunner.AmmoUsed(GetShellAmmoCost() / GameConstants.MaterialToAmmoRatio);

        return true;
    }

    public override void SetFuseTime(float time)
    {
        base.SetFuseTime(time);

        m_FuseTime = time;
        // Recording when the fuse was set lets the 2 second staleness check in firing work.
        _lastFuseTimeSet = GameTimer.Instance.TimeCache;
    }

    // tech info when moused over
    public override BlockTechInfo GetTechInfo()
    {
        BlockTechInfo b = new BlockTechInfo();

        b.AddStatement(_locFile.Get("TechInfo_SimpleShells", "Using simple shells"));

        b.AddSpec(_locFile.Get("TechInfo_KineticDamage", "Kinetic damage"), m_WeaponConfig.KineticDamage);
        b.AddSpec(_locFile.Get("TechInfo_ArmourPiercing", "Armour piercing"), m_WeaponConfig.ArmourPiercing);

        if (m_ExplosiveDamage > 0.0f)
        {
            b.AddSpec(_locFile.Get("TechInfo_ExplosiveDamage", "Explosive damage"), Rounding.R0(m_ExplosiveDamage));
            b.AddSpec(_locFile.Get("TechInfo_ExplosiveRadius", "Explosive radius"), Rounding.R1(m_ExplosiveRadius));
        }

        b.AddSpec(_locFile.Get("TechInfo_ShotVelocity", "Shot velocity [m/s]"), m_WeaponConfig.Speed);
        b.AddSpec(_locFile.Get("TechInfo_MaterialUse", "Material use"), m_QuantityAmmoUse / GameConstants.MaterialToAmmoRatio);
        // Effective range is lifetime times speed, e.g. the defaults of 5 s and 400 m/s give 2000
        // m.
        b.AddSpec(_locFile.Get("TechInfo_Eff", "Eff. Range [m]"), m_ShellLifeTime * m_WeaponConfig.Speed);
        b.AddSpec(_locFile.Get("TechInfo_DispersionDeg", "Dispersion [deg]"), m_WeaponConfig.Accuracy);

        // The base class stats are appended after this gun's own stats.
        BlockTechInfo s = base.GetTechInfo();
        for (int i = 0; i < s.Info.Count; i++)
            b.Info.Add(s.Info[i]);

        return b;
    }

    // item from cache are set
    public override void ItemSet()
    {
        base.ItemSet();

        m_WeaponConfig = new WeaponConfig
        {
            Speed = item.Code.Variables.GetFloat("ProjectileSpeed", 400.0f),
            KineticDamage = item.Code.Variables.GetFloat("KineticDamage", 100.0f),
            ArmourPiercing = item.Code.Variables.GetFloat("ArmourPiercing", 5.0f),
            Accuracy = item.Code.Variables.GetFloat("Accuracy", 2.0f),
        };

        // The base class reads speed separately, so it has to be copied from the config.
        speed = m_WeaponConfig.Speed;

        m_QuantityAmmoUse = item.Code.Variables.GetFloat("AmmoUse", 10.0f);

        // Radius is derived from the scaled damage, so both values come before the overrides
        // below.
        m_ExplosiveDamage = PayloadDerivedValues.GetScaledExplosionDamage(item.Code.Variables.GetFloat("ExplosiveDamage", 100.0f));
        m_ExplosiveRadius = PayloadDerivedValues.GetExplosionRadius(m_ExplosiveDamage);

        // An override replaces only its own value; values at or below 0.1, including the -1
        // default, leave the derived value in place.
        float OLED = item.Code.Variables.GetFloat("OverloadedExplosiveDamage", -1.0f);
        if (OLED > 0.1f)
            m_ExplosiveDamage = OLED;

        float OLER = item.Code.Variables.GetFloat("OverloadedExplosiveRadius", -1.0f);
        if (OLER > 0.1f)
            m_ExplosiveRadius = OLER;

        m_ShellLifeTime = item.Code.Variables.GetFloat("ShellLifeTime", 5.0f);

        m_RecoilForce = item.Code.Variables.GetFloat("RecoilForce", 100.0f);

        // The stored integer is cast straight to the mesh enum, so unknown values are not rejected
        // here.
        m_ShellMeshType = (enumProjectileMeshType)item.Code.Variables.GetInt("ShellModel", 2);

        m_UseTimedFuse = item.Code.Variables.GetBool("UseTimedFuse", false);

        m_TracerColor = new Color(item.Code.Variables.GetFloat("TracerRed", 1.0f), item.Code.Variables.GetFloat("TracerGreen", 0.8f), item.Code.Variables.GetFloat("TracerBlue", 0.0f));
    }

    protected override float GetAccuracy()
    {
        return m_WeaponConfig.Accuracy;
    }

    // power used for the colour, as well as the one that should be part of the accuracy calculation
    protected override float GetShellPower()
    {
        float kinetic = FirepowerHandler.GetKineticPower(m_WeaponConfig.KineticDamage, m_WeaponConfig.ArmourPiercing);
        float explosive = FirepowerHandler.GetExplosivePowerFromScaledDamage(m_ExplosiveDamage);

        return kinetic + explosive;
    }

    // material use used for the player and AI
    protected override float GetShellAmmoCost()
    {
        // Per-shell cost; this divides by the max shell count, while TryReload divides by
        // TotalShellsCapacity.
        return m_QuantityAmmoUse / m_MaxNbShells;
    }
}
