using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.Main.Weapons;
using SeltaVel.Localisation.Widgets;

/// <summary>
/// Settings and runtime state for firing a set delay after another weapon.
/// </summary>
public class WeaponSyncData : PrototypeSystem
{
    private ISyncedWeapon _syncedWeapon;
    private float _syncTriedToFireAt;

    [LocalVariableScraped(0u, "###Weapons_ConstructableWeapon.SyncedWeapon", "Weapon to wait for", "The weapon this one will fire after")]
    public Var<int> SyncedWeaponId { get; set; } = new Var<int>(0);

    [LocalSliderScraped(1u, "###Weapons_ConstructableWeapon.SyncMinDelay", "Minimum delay {0}s", "Will try to fire this much time after the synced weapon", 0.00f, 30f, 0.01f)]
    public VarFloatClamp MinDelay { get; set; } = new VarFloatClamp(0.2f, 0.00f, 30f);

    [LocalSliderScraped(2u, "###Weapons_ConstructableWeapon.SyncMaxDelay", "Maximum delay {0}s", "Wait for the next firing cycle if more than this time has passed since the synced weapon fired", 0.00f, 30f, 0.01f)]
    public VarFloatClamp MaxDelay { get; set; } = new VarFloatClamp(0.25f, 0.00f, 30f);

    [LocalSliderScraped(3u, "###Weapons_ConstructableWeapon.SyncMaxWaitTime", "Maximum waiting time {0}", "Ignore sync and fire anyway if sync has been blocking the next shot for more than this time", 0.00f, 100f, 0.01f)]
    public VarFloatClamp MaxWaitTime { get; set; } = new VarFloatClamp(5, 0.00f, 100f);

    public ulong SyncBlockedAtFrame { get; private set; } = 0;

    public WeaponSyncData(uint uniqueId) : base(uniqueId)
    {
        // These two handlers keep MinDelay <= MaxDelay whichever slider moves.
        MinDelay.SetChangeAction(OnMinDelayChange, false, false);
        MaxDelay.SetChangeAction(OnMaxDelayChange, false, false);
    }

    private void OnMinDelayChange(float newValue, float oldValue, ChangeFunctionCallType changeType)
    {
        if (MaxDelay.Us < MinDelay.Us)
        {
            MaxDelay.Us = MinDelay.Us;
        }
    }
    private void OnMaxDelayChange(float newValue, float oldValue, ChangeFunctionCallType changeType)
    {
        if (MinDelay.Us > MaxDelay.Us)
        {
            MinDelay.Us = MaxDelay.Us;
        }
    }

    /// <summary>
    /// True only if we have already tried to get the reference to the weapon we wait for.
    /// </summary>
    public bool SyncedWeaponLoaded { get; set; }
    /// <summary>
    /// When the target weapon is dead, this falls through to the weapon that one waits for, one hop
    /// only.
    /// </summary>
    public ISyncedWeapon SyncedWeapon
    {
        get
        {
            if (_syncedWeapon == null)
                return null;

            if (!_syncedWeapon.IsAlive)
                return _syncedWeapon.SyncedWeapon;

            return _syncedWeapon;
        }
    }

    /// <summary>
    /// We find the weapon we have to wait for only once per PrototypeRunner's life since we take the risk of trying to access a controller that doesn't exist.
    /// </summary>
    public void TryLoadSyncedWeapon(IMainWeaponsRestricted weapons)
    {
        if (SyncedWeaponLoaded)
            return;

        // The load function initially will not be able to find its own controller. Cost-effectively, we decide to poll for target's presence in case it loads after us
        if (GameTimer.Instance.FrameCounter % 5 != 0) // Every 5 frames
            return;

        if (SyncedWeaponId < 1)
        {
            _syncedWeapon = null;
            SyncedWeaponLoaded = true;
        }
        else
        {
            // This could potentially return null if the weapon isn't valid at the time. It might be a race condition, but more likely the player has misconfigured it.
            _syncedWeapon = weapons.GetWeaponById(SyncedWeaponId.Us);
            SyncedWeaponLoaded = _syncedWeapon != null;
        }
    }

    /// <summary>
    /// Forces sync on with any id of 1 or more, so SyncFireReady takes the synced path.
    /// </summary>
    public void TestInsertSynchedWeapon(ISyncedWeapon weapon)
    {
        _syncedWeapon = weapon;
        SyncedWeaponLoaded = _syncedWeapon != null;
        SyncedWeaponId.Us = 1;
    }

    public bool SyncFireReady(ISyncedWeapon us, GameTime lastFireTime)
    {
        // If we don't sync, we're always ready to fire.
        if (SyncedWeaponId < 1 || SyncedWeapon == null)
            return true;

        // If our weapon synced with the weapon fired before us, it might be off by up to the frame-time.
        float secsSinceSyncedFired = SyncedWeapon.TimeSinceFired;

        // The 0.02s margin on both ends absorbs one frame of timing jitter.
        if (secsSinceSyncedFired > MinDelay - 0.02f && secsSinceSyncedFired < MaxDelay + 0.02f) // ok
            return true;

        // Particular edge case: we're a sync on 0, which means we're firing simultaneously with a synced gun, in which case we need to fire *before*
        if (SimultaneousSyncReady(us))
        {
            // Recorded so the partner weapon's SimultaneousSyncReady can see that this weapon held
            // at this frame.
            SyncBlockedAtFrame = GameTimer.Instance.FrameCounter; // used to confirm we're syncing simultaneously with the weapon we're stacked with.
            return true;
        }

        bool result = FallbackSyncReady(lastFireTime);

        if (!result)
            SyncBlockedAtFrame = GameTimer.Instance.FrameCounter;

        return result;
    }

    private bool SimultaneousSyncReady(ISyncedWeapon us)
    {
        if (MinDelay != 0 || SyncedWeapon.SyncedWeapon != us)
            return false;

        // Since the weapons tick starting from their main weapons controller, weapons that come after can tick in a different frame than their synced weapon (always in advance)
        // This is mitigated by the use of a custom update time.
        // But, foobarring this, you can get a weird scenario where the younger weapon will time wrongly, by one frame.
        return SyncedWeapon.SyncBlockedAtFrame > GameTimer.Instance.FrameCounter - 2;
    }

    private bool FallbackSyncReady(GameTime lastFireTime)
    {
        // stop-waiting-when-timer-runs-out is disabled by setting it to its maximum possible value.
        if (MaxWaitTime == 100)
            return false;

        // update timer if we fired
        float timeCache = GameTimer.Instance.TimeCache;
        // The wait restarts after every real shot, or when the weapon has never fired.
        if (lastFireTime.Last > _syncTriedToFireAt || !lastFireTime.HasBeenSet())
        {
            _syncTriedToFireAt = timeCache;
        }

        // wait until max wait time has elapsed since we tried to fire for the last time
        return timeCache > _syncTriedToFireAt + MaxWaitTime - 0.01f;
    }


    /// <summary>
    /// With no synced weapon set, loading counts as done, so TryLoadSyncedWeapon never polls.
    /// </summary>
    public void AfterLoad()
    {
        if (SyncedWeaponId < 1)
        {
            SyncedWeaponLoaded = true;
        }
    }
}
